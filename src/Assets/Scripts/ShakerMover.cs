/*
 * Runs the shaker's cycle: a click while allowed starts DiceManager.ShakeDie and rattles the
 * shaker around its start place, lifting the finger switches to throwing, which calls
 * DiceManager.ThrowDice every ThrowInterval seconds, and ReadyShaker puts it back and allows
 * shaking again. Update also calls DiceManager.Init once, with the start place and throw
 * direction, as soon as the manager is Ready.
 */
using UnityEngine;

public class ShakerMover : MonoBehaviour
{
	public bool CanShake = true;
	public Vector3 ThrowDirection = Vector3.forward;
	public float ThrowInterval = 0.1f;
	public float RattleRange = 0.1f;

	DiceManager diceMgr;
	GUIManager guiManager;
	Transform myTransform;
	Vector3 startPos;
	bool initialized = false;
	bool rattling = false;
	bool fingerShake = false;
	bool throwing = false;
	float throwTimer = 0.0f;

	void Start()
	{
		myTransform = transform;
		startPos = myTransform.position;
		diceMgr = GameObject.Find("DiceManager").GetComponent<DiceManager>();
		guiManager = GameObject.Find("GUIObject").GetComponent<GUIManager>();
	}

	void Update()
	{
		if (!initialized && diceMgr.Ready)
		{
			diceMgr.Init(startPos, ThrowDirection);
			initialized = true;
		}
		if (rattling)
		{
			myTransform.position = startPos + new Vector3(Random.Range(-RattleRange, RattleRange), 0f, Random.Range(-RattleRange, RattleRange));
			// the throw comes when the finger comes up.
			if (fingerShake && !Input.GetMouseButton(0))
			{
				StopShake();
			}
		}
		if (throwing)
		{
			throwTimer += Time.deltaTime;
			// The timer restarts at zero, so leftover time is dropped: with deltaTime 0.03 and
			// interval 0.1, a throw comes every fourth frame.
			if (throwTimer >= ThrowInterval)
			{
				throwTimer = 0.0f;
				diceMgr.ThrowDice();
			}
		}
	}

	public void Clicked()
	{
		if (!CanShake || guiManager.GUIBusy || diceMgr.SelectorActive)
		{
			return;
		}
		CanShake = false;
		diceMgr.ShakeDie();
		rattling = true;
		fingerShake = true;
	}

	public void StartExplodeShake()
	{
		// With fingerShake false, lifting the finger does not end this rattle; only StopShake or
		// ReadyShaker does.
		throwing = false;
		rattling = true;
		fingerShake = false;
	}

	public void StopShake()
	{
		rattling = false;
		fingerShake = false;
		throwing = true;
		throwTimer = 0.0f;
	}

	public void ReadyShaker()
	{
		rattling = false;
		throwing = false;
		myTransform.position = startPos;
		CanShake = true;
	}
}
