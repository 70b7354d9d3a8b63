using UnityEngine;

public class DieSelector : MonoBehaviour
{
	private DieSelectManager selectMgr;
	
	// Rotation
	private float RotateSpeed = 20.0f;
	
	// Update is called once per frame
	void Update ()
	{
		this.transform.Rotate((RotateSpeed * Time.deltaTime), (RotateSpeed*Time.deltaTime), (RotateSpeed*Time.deltaTime));
		if(selectMgr == null)
		{
			// the manager is on the parent.
			selectMgr = this.transform.parent.GetComponent<DieSelectManager>();
		}
	}
	
	public void Clicked()
	{
		if(selectMgr != null)
		{
			// let the manager know which die was selected.
			selectMgr.SelectDie(this.gameObject.name);
		}
	}
}
