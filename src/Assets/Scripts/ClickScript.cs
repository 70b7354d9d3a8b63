using UnityEngine;

public class ClickScript : MonoBehaviour
{
	CamControl cam;
	DiceManager diceMgr;

	void Start()
	{
		cam = GetComponent<CamControl>();
		diceMgr = GameObject.Find("DiceManager").GetComponent<DiceManager>();
	}

	void Update()
	{
		if (Input.GetMouseButtonDown(0))
		{
			RaycastHit hit;
			if (Physics.Raycast(GetComponent<Camera>().ScreenPointToRay(Input.mousePosition), out hit))
			{
				hit.collider.gameObject.SendMessage("Clicked");
			}
		}
	}

	// puts the shaker away and flies over the highlighted die.
	public void GoToOptions()
	{
		GameObject.Find("shaker").GetComponent<ShakerMover>().CanShake = false;
		foreach (Transform t in GameObject.Find("GameDiceObjects").transform)
		{
			DieManager die = t.GetComponent<DieManager>();
			if (die.ID == diceMgr.HighlightedDieIndex)
			{
				cam.GoTo(die.GetDiePosition());
				break;
			}
		}
	}

	// the camera readies the shaker when it is back.
	public void GoToPlay()
	{
		if (cam.camState != CamControl.CamState.Idle)
		{
			cam.StartLeaving();
		}
	}
}
