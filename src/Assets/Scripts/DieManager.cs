/*
 * Owns one die or coin. Init builds the physical object, a preview copy and a preview camera slot
 * from a type string. Update then drives the object through the DieState values. Shake and Throw
 * start a roll, DiePhysics moves Flying to Rolling on its first collision, and Update finalizes
 * once the body rests, adding the face to a running total that GetDieValue returns. Locking hides
 * a showing die so it sits out later rolls, and ExplodeDie re-shakes a die that rolled its
 * maximum.
 */
using UnityEngine;

public class DieManager : MonoBehaviour {

	/// <summary>
	/// Stays -1 until Init assigns the slot index, which also sets the preview slot's x position
	/// and its camera viewport.
	/// </summary>
	public int ID = -1;
	/// <summary>
	/// Only a die with this flag set can pass ExplodeDie; SetExplodes also forwards the flag to the
	/// preview die.
	/// </summary>
	public bool Explodes;

	/// <summary>
	/// Written here and also by DiePhysics, which switches Flying to Rolling when the die first
	/// collides.
	/// </summary>
	public DieState dieState;

	/// <summary>
	/// A three-character kind code followed by a color or coin name, for example "D20Red" or
	/// "ConDime".
	/// </summary>
	public string DieType;
	public bool DieEnabled;
	
	DiceManager _diceMgr;
	GameObject _die;
	Transform _dieTransform;
	Rigidbody _dieRigidBody;


	GameObject _previewObject;
	GameObject _previewDie;
	Transform _previewDieTransform;
	/// <summary>
	/// Degrees per second that the preview spins about its X axis while Staging.
	/// </summary>
	float _previewRotateSpeed = 50.0f;
	
	DiePhysics _dieScript;
	PreviewDie _prevDieScript;

	/// <summary>
	/// The last settled face, which ExplodeDie compares against the die's maximum.
	/// </summary>
	int _dieRollValue;
	/// <summary>
	/// Sums every face since ClearValue, so exploding rerolls add up: a 6 followed by a 3 gives 9.
	/// </summary>
	int _dieRollTotalValue;

	/// <summary>
	/// Found lazily by Update and null until an object named GUIObject exists.
	/// </summary>
	GUIStuff guiControl;

	public int Modifier;

	public GameObject DetonatorPrefab;
	/// <summary>
	/// Created on the first Update, with its Detonator component fetched on a later Update, so
	/// ExplodeDie skips the effect until both are set.
	/// </summary>
	GameObject _DetonatorObject;
	Detonator _explodeScript;
	// Add die prefabs here
	public GameObject D20Die, D20PreviewDie;
	public GameObject D12Die, D12PreviewDie;
	public GameObject D10Die, D10PreviewDie;
	public GameObject D1090Die, D1090PreviewDie;
	public GameObject D10100Die, D10100PreviewDie;
	public GameObject D11Die, D11PreviewDie;
	public GameObject D8Die, D8PreviewDie;
	public GameObject D6DDie, D6DPreviewDie;
	public GameObject D6NDie, D6NPreviewDie;
	public GameObject D4Die, D4PreviewDie;
	
	// Add coins here.
	public GameObject Coin, CoinPreview;
	/// <summary>
	/// Vertical texture offsets that select each coin's region of the shared coin texture.
	/// </summary>
	private float PennyOffset = 0.0f;
	private float NickleOffset = -0.149f;
	private float DimeOffset = -0.295f;
	private float QuarterOffset = -0.438f;
	
	
	Vector3 _throwSpawn = Vector3.zero;
	Vector3 _throwDirection = Vector3.zero;
	
	// Add material offsets here.
	private Vector2 DieWhiteOffset = new Vector2(0.0f , 0.0f);
	private Vector2 DieGreenOffset = new Vector2(0.0f , -0.33f);
	private Vector2 DieYellowOffset = new Vector2(0.0f , -0.164f);
	private Vector2 DieRedOffset = new Vector2(0.0f , -0.662f);
	private Vector2 DieBlueOffset = new Vector2(0.0f , -0.496f);
	private Vector2 DieBlackOffset = new Vector2(0.0f , -0.830f);

	/// <summary>
	/// The D4 texture has its own layout, so these offsets move in both x and y instead of only in
	/// y.
	/// </summary>
	private Vector2 D4WhiteOffset = new Vector2(0.0f , 0.0f);
	private Vector2 D4GreenOffset = new Vector2(0.292f , 0.0f);
	private Vector2 D4YellowOffset = new Vector2(0.0f , -0.333f);
	private Vector2 D4RedOffset = new Vector2(0.292f , -0.333f);
	private Vector2 D4BlueOffset = new Vector2(0.0f , -0.666f);
	private Vector2 D4BlackOffset = new Vector2(0.292f , -0.666f);
	

	/// Relocation Support
	private Vector3 startPosition;
	public Vector3 endPosition;
	public float speed = 500.0f;
	private float startTime;
	private float journeyLength;


	/// <summary>
	/// Flying becomes Rolling on collision, Rolling becomes Showing at rest, and Showing and Locked
	/// toggle through ToggleLock.
	/// </summary>
	public enum DieState
	{
		Staging,
		Shaking,
		Flying,
		Locked,
		Rolling,
		Showing,
		ExploderShaking,
		ExploderFlying,
		ExploderRolling
	}

	/// <summary>
	/// Call this once, right after the component is added. It parents this object, spawns the
	/// physical die at diecreateposition and a preview copy in the preview slot, and ends in
	/// Staging. For example, id 2 with spacing s places the slot at PreviewObjectsPosition.x + 2s.
	/// </summary>
	public void Init(DiceManager mgr, GameObject throwingDiceParent, GameObject previewsParent, int id, 
	                 string dieType, Vector3 diecreateposition, 
	                 Vector3 diethrowspawn, Vector3 diethrowdirection, bool dieenabled, bool dieexplodes) {
		
		DieType = dieType;
		DieEnabled = dieenabled;
		
		_diceMgr = mgr;
		transform.parent = throwingDiceParent.transform;
		_throwSpawn = diethrowspawn;
		_throwDirection = diethrowdirection;
		ID = id ;

		Vector3 tPreviewPos = _diceMgr.PreviewObjectsPosition;
		tPreviewPos.x = _diceMgr.PreviewObjectsPosition.x + (id * _diceMgr.PreviewObjectsSpacing);


		_previewObject = Instantiate(_diceMgr.DiePreviewObject, tPreviewPos, Quaternion.identity) as GameObject;
		_previewObject.name = "PreviewSlot-" + id;
		_previewObject.transform.parent = transform;

		// Each slot's camera gets a viewport 0.14 wide and 0.0938 high along the bottom of the
		// screen; id 2 starts at x 0.28, so the slots sit side by side. Only the first child named
		// Camera is changed.
		foreach(Transform child in _previewObject.transform) {
			if(child.name.Equals("Camera")) {
				Camera tempCam = child.GetComponent<Camera>();
				float camSize = 0.14f;
				tempCam.rect = new Rect(id * camSize , 0.0f , camSize , camSize * 0.67f);
				break;
			}
		}


		/// Dice types!
		/// D - Dice, D - D6D, D - 6 Sided , D #, # = Sides, C - Coins
		string dieColor;
		// Keys on the first three characters and treats the rest as the color or coin name. A
		// string shorter than three characters makes Substring throw, and an unknown code leaves
		// _die null, so the setup after the switch is skipped.
		switch(dieType.Substring(0,3)) {
			case "D6D":
			dieColor = dieType.Substring(3, dieType.Length-3);
			_die = Instantiate(D6DDie, diecreateposition, Quaternion.identity) as GameObject;
			_dieScript = _die.GetComponent<DiePhysics>();
			
			_previewDie = Instantiate(D6DPreviewDie) as GameObject;
			
			// Reading renderer.material gives this die its own material instance, so changing the
			// offset does not affect other dice made from the same prefab. A color not listed
			// keeps the prefab's offset.
			switch(dieColor) {
			case "White" :
				_die.renderer.material.mainTextureOffset = DieWhiteOffset;
				break;
			case "Yellow":
				_die.renderer.material.mainTextureOffset = DieYellowOffset;
				break;
			case "Green" :
				_die.renderer.material.mainTextureOffset = DieGreenOffset;
				break;
			case "Red"	:
				_die.renderer.material.mainTextureOffset = DieRedOffset;
				break;
			case "Blue"	:
				_die.renderer.material.mainTextureOffset = DieBlueOffset;
				break;
			case "Black":
				_die.renderer.material.mainTextureOffset = DieBlackOffset;
				break;
			}  
			
			break;
			
		case "D6N":
			dieColor = dieType.Substring(3, dieType.Length-3);
			_die = Instantiate(D6NDie, diecreateposition, Quaternion.identity) as GameObject;
			_dieScript = _die.GetComponent<DiePhysics>();
			
			_previewDie = Instantiate(D6NPreviewDie) as GameObject;
			
			
			switch(dieColor) {
			case "White" :
				_die.renderer.material.mainTextureOffset = DieWhiteOffset;
				break;
			case "Yellow":
				_die.renderer.material.mainTextureOffset = DieYellowOffset;
				break;
			case "Green" :
				_die.renderer.material.mainTextureOffset = DieGreenOffset;
				break;
			case "Red"	:
				_die.renderer.material.mainTextureOffset = DieRedOffset;
				break;
			case "Blue"	:
				_die.renderer.material.mainTextureOffset = DieBlueOffset;
				break;
			case "Black":
				_die.renderer.material.mainTextureOffset = DieBlackOffset;
				break;
			}     
			
			break;
			
		case "D08":
			dieColor = dieType.Substring(3, dieType.Length-3);
			_die = Instantiate(D8Die, diecreateposition, Quaternion.identity) as GameObject;
			_dieScript = _die.GetComponent<DiePhysics>();
			
			_previewDie = Instantiate(D8PreviewDie) as GameObject;
			
			switch(dieColor) {
			case "White" :
				_die.renderer.material.mainTextureOffset = DieWhiteOffset;
				break;
			case "Yellow":
				_die.renderer.material.mainTextureOffset = DieYellowOffset;
				break;
			case "Green" :
				_die.renderer.material.mainTextureOffset = DieGreenOffset;
				break;
			case "Red"	:
				_die.renderer.material.mainTextureOffset = DieRedOffset;
				break;
			case "Blue"	:
				_die.renderer.material.mainTextureOffset = DieBlueOffset;
				break;
			case "Black":
				_die.renderer.material.mainTextureOffset = DieBlackOffset;
				break;
			}     

			break;
			
		case "D10":
			dieColor = dieType.Substring(3, dieType.Length-3);
			_die = Instantiate(D10Die, diecreateposition, Quaternion.identity) as GameObject;
			_dieScript = _die.GetComponent<DiePhysics>();
			
			_previewDie = Instantiate(D10PreviewDie) as GameObject;
			
			switch(dieColor) {
			case "White" :
				_die.renderer.material.mainTextureOffset = DieWhiteOffset;
				break;
			case "Yellow":
				_die.renderer.material.mainTextureOffset = DieYellowOffset;
				break;
			case "Green" :
				_die.renderer.material.mainTextureOffset = DieGreenOffset;
				break;
			case "Red"	:
				_die.renderer.material.mainTextureOffset = DieRedOffset;
				break;
			case "Blue"	:
				_die.renderer.material.mainTextureOffset = DieBlueOffset;
				break;
			case "Black":
				_die.renderer.material.mainTextureOffset = DieBlackOffset;
				break;
			}     
			break;
			
		case "D11":
			dieColor = dieType.Substring(3, dieType.Length-3);
			_die = Instantiate(D11Die, diecreateposition, Quaternion.identity) as GameObject;
			_dieScript = _die.GetComponent<DiePhysics>();
			
			_previewDie = Instantiate(D11PreviewDie) as GameObject;
			
			switch(dieColor) {
			case "White" :
				_die.renderer.material.mainTextureOffset = DieWhiteOffset;
				break;
			case "Yellow":
				_die.renderer.material.mainTextureOffset = DieYellowOffset;
				break;
			case "Green" :
				_die.renderer.material.mainTextureOffset = DieGreenOffset;
				break;
			case "Red"	:
				_die.renderer.material.mainTextureOffset = DieRedOffset;
				break;
			case "Blue"	:
				_die.renderer.material.mainTextureOffset = DieBlueOffset;
				break;
			case "Black":
				_die.renderer.material.mainTextureOffset = DieBlackOffset;
				break;
			}  
			break;
			
		case "DT9":
			dieColor = dieType.Substring(3, dieType.Length-3);
			_die = Instantiate(D1090Die, diecreateposition, Quaternion.identity) as GameObject;
			_dieScript = _die.GetComponent<DiePhysics>();
			
			_previewDie = Instantiate(D1090PreviewDie) as GameObject;
			
			switch(dieColor) {
			case "White" :
				_die.renderer.material.mainTextureOffset = DieWhiteOffset;
				break;
			case "Yellow":
				_die.renderer.material.mainTextureOffset = DieYellowOffset;
				break;
			case "Green" :
				_die.renderer.material.mainTextureOffset = DieGreenOffset;
				break;
			case "Red"	:
				_die.renderer.material.mainTextureOffset = DieRedOffset;
				break;
			case "Blue"	:
				_die.renderer.material.mainTextureOffset = DieBlueOffset;
				break;
			case "Black":
				_die.renderer.material.mainTextureOffset = DieBlackOffset;
				break;
			}  
			break;
			
		case "DT1":
			dieColor = dieType.Substring(3, dieType.Length-3);
			_die = Instantiate(D10100Die, diecreateposition, Quaternion.identity) as GameObject;
			_dieScript = _die.GetComponent<DiePhysics>();
			
			_previewDie = Instantiate(D10100PreviewDie) as GameObject;
			
			switch(dieColor) {
			case "White" :
				_die.renderer.material.mainTextureOffset = DieWhiteOffset;
				break;
			case "Yellow":
				_die.renderer.material.mainTextureOffset = DieYellowOffset;
				break;
			case "Green" :
				_die.renderer.material.mainTextureOffset = DieGreenOffset;
				break;
			case "Red"	:
				_die.renderer.material.mainTextureOffset = DieRedOffset;
				break;
			case "Blue"	:
				_die.renderer.material.mainTextureOffset = DieBlueOffset;
				break;
			case "Black":
				_die.renderer.material.mainTextureOffset = DieBlackOffset;
				break;
			}  
			break;
			
		case "D12":
			dieColor = dieType.Substring(3, dieType.Length-3);
			_die = Instantiate(D12Die, diecreateposition, Quaternion.identity) as GameObject;
			_dieScript = _die.GetComponent<DiePhysics>();
			
			_previewDie = Instantiate(D12PreviewDie) as GameObject;
			
			switch(dieColor) {
			case "White" :
				_die.renderer.material.mainTextureOffset = DieWhiteOffset;
				break;
			case "Yellow":
				_die.renderer.material.mainTextureOffset = DieYellowOffset;
				break;
			case "Green" :
				_die.renderer.material.mainTextureOffset = DieGreenOffset;
				break;
			case "Red"	:
				_die.renderer.material.mainTextureOffset = DieRedOffset;
				break;
			case "Blue"	:
				_die.renderer.material.mainTextureOffset = DieBlueOffset;
				break;
			case "Black":
				_die.renderer.material.mainTextureOffset = DieBlackOffset;
				break;
			}        
			
			break;
			
		case "D20":
			dieColor = dieType.Substring(3, dieType.Length-3);
			_die = Instantiate(D20Die, diecreateposition, Quaternion.identity) as GameObject;
			_dieScript = _die.GetComponent<DiePhysics>();
			
			_previewDie = Instantiate(D20PreviewDie) as GameObject;
			
			switch(dieColor) {
			case "White" :
				_die.renderer.material.mainTextureOffset = DieWhiteOffset;
				break;
			case "Yellow":
				_die.renderer.material.mainTextureOffset = DieYellowOffset;
				break;
			case "Green" :
				_die.renderer.material.mainTextureOffset = DieGreenOffset;
				break;
			case "Red"	:
				_die.renderer.material.mainTextureOffset = DieRedOffset;
				break;
			case "Blue"	:
				_die.renderer.material.mainTextureOffset = DieBlueOffset;
				break;
			case "Black":
				_die.renderer.material.mainTextureOffset = DieBlackOffset;
				break;
			}  
			
			break;
			
		case "D04":
			dieColor = dieType.Substring(3, dieType.Length-3);
			_die = Instantiate(D4Die, diecreateposition, Quaternion.identity) as GameObject;
			_dieScript = _die.GetComponent<DiePhysics>();
			
			_previewDie = Instantiate(D4PreviewDie) as GameObject;
			
			
			// The D4 uses its own offset table instead of the Die offsets shared by every other
			// kind.
			switch(dieColor) {
			case "White" :
				_die.renderer.material.mainTextureOffset = D4WhiteOffset;
				break;
			case "Yellow":
				_die.renderer.material.mainTextureOffset = D4YellowOffset;
				break;
			case "Green" :
				_die.renderer.material.mainTextureOffset = D4GreenOffset;
				break;
			case "Red"	:
				_die.renderer.material.mainTextureOffset = D4RedOffset;
				break;
			case "Blue"	:
				_die.renderer.material.mainTextureOffset = D4BlueOffset;
				break;
			case "Black":
				_die.renderer.material.mainTextureOffset = D4BlackOffset;
				break;
			}   
			break;
			
		// Besides the texture offset, Nickle, Dime and Quarter scale the coin by 1.10, 0.875 and
		// 1.20 relative to the prefab, while Penny keeps the prefab size.
		case "Con":
			string coinType = dieType.Substring(3, dieType.Length-3);
			
			_die = Instantiate(Coin, diecreateposition, Quaternion.identity) as GameObject;
			_dieScript = _die.GetComponent<DiePhysics>();
			
			_previewDie = Instantiate(CoinPreview) as GameObject;

			switch(coinType) {
			case "Penny":
				_die.renderer.material.mainTextureOffset = new Vector2(0.0f , PennyOffset);
				break;
			case "Nickle":
				_die.renderer.material.mainTextureOffset = new Vector2(0.0f , NickleOffset);
				_die.transform.localScale = _die.transform.localScale * 1.10f; 
				break;
			case "Dime":
				_die.renderer.material.mainTextureOffset = new Vector2(0.0f , DimeOffset);
				_die.transform.localScale = _die.transform.localScale * 0.875f;
				break;
			case "Quarter":
				_die.renderer.material.mainTextureOffset = new Vector2(0.0f , QuarterOffset);
				_die.transform.localScale = _die.transform.localScale * 1.20f;
				break;
			} 
			break;
		}
		
		// True only when a known code created a die.
		if(_die != null) {
			
			_dieRigidBody = _die.rigidbody;
			_dieTransform = _die.transform;
			// Parenting the die under this object lets DiePhysics.Start find this DieManager on
			// its parent.
			_dieTransform.parent = transform;
			
			_previewDieTransform = _previewDie.transform;
			_previewDieTransform.parent = _previewObject.transform;
			// Drop the previewdie down a bit...
			tPreviewPos.y = tPreviewPos.y - 0.15f;
			
			// The preview copies the die's texture and offset so it shows the same color or coin
			// face.
			_previewDie.renderer.material.mainTexture = _die.renderer.material.mainTexture;
			_previewDie.renderer.material.mainTextureOffset = _die.renderer.material.mainTextureOffset;
			_previewDie.transform.position = tPreviewPos; 
			
			_prevDieScript = _previewDie.GetComponent<PreviewDie>();
			_prevDieScript.ID = id;
			_prevDieScript.dieType = dieType;

			// Must come after _prevDieScript is set, because SetExplodes forwards the flag to it.
			SetExplodes(dieexplodes);
			
			dieState = DieState.Staging;
		}
	}
	
	public void DeselectDie() {
		_prevDieScript.Deselect();
	}
	
	/// <summary>
	/// Does nothing for a disabled die or while the manager's selector is active. It hides the die,
	/// turns off its collider and freezes its body; Shake skips Locked dice, so the die keeps its
	/// value through later rolls.
	/// </summary>
	public void LockDie() {
		if(!DieEnabled || _diceMgr.SelectorActive) return;
		
		dieState = DieState.Locked;
		_dieRigidBody.isKinematic = true;
		_die.renderer.enabled = false;
		_die.collider.enabled = false;
		_prevDieScript.Locked = true;
	}
	
	
	/// <summary>
	/// Disabling also resets the physical die, which hides it back at its start position. Enabling
	/// shows nothing until the next Throw.
	/// </summary>
	public void SetEnabled(bool enabled) {
		DieEnabled = enabled;
		if(!enabled) {
			_dieScript.ResetDie();
		}
	}

	public void SetExplodes(bool explodes) {
		Explodes = explodes;
		_prevDieScript.SetExplodes(explodes);
	}
	
	/// <summary>
	/// Only Showing and Locked dice respond. Any other state, a busy GUI, a disabled die or an
	/// active selector leaves the die unchanged.
	/// </summary>
	public void ToggleLock() {
		if(guiControl.IsBusy || !DieEnabled || _diceMgr.SelectorActive) return;
		
		if(dieState == DieState.Showing) LockDie();
		else if(dieState == DieState.Locked) UnlockDie(true);
	}
	
	/// <summary>
	/// With showDie false, only the state and the preview flag change. FinalizeDie uses this after
	/// a roll, when the die is already visible and under physics.
	/// </summary>
	public void UnlockDie(bool showDie) {
		if(!DieEnabled || _diceMgr.SelectorActive) return;

		dieState = DieState.Showing;
		_prevDieScript.Locked = false;
		
		if(showDie) {
			_dieRigidBody.isKinematic = false;
			_die.renderer.enabled = true;
			_die.collider.enabled = true;
		}
	}
	
	/// <summary>
	/// Returns true only for an exploding, unlocked die whose last face equals
	/// DiePhysics.MaxDieValue, for example a 6 when MaxDieValue is 6. It adds the face to the
	/// manager's modifier and locks down all dice. The reshake and the visual effect run only once
	/// the detonator exists, but true is returned even without them.
	/// </summary>
	public bool ExplodeDie() {

		if(Explodes && dieState != DieState.Locked) {
			if(_dieRollValue == _dieScript.MaxDieValue) {
				_diceMgr.AddModValue(_dieRollValue);
				_diceMgr.LockDownDice();
				
				if(_explodeScript != null && _DetonatorObject != null) {
					_DetonatorObject.transform.position = _dieTransform.position;
					// Shake returns the die to its held, spinning state so it can be thrown again.
					Shake();
					_explodeScript.Explode();
				}
				return true;
			} else {
				return false;
			}
		} else {
			return false;
		}
		
	}
	
	/// <summary>
	/// Only freezes the body; unlike LockDie, it leaves the die visible and its state unchanged.
	/// </summary>
	public void LockDownDie() {
		_dieRigidBody.isKinematic = true;
	}
	
	public Vector3 GetDiePosition() {
		return _dieTransform.position;
	}
	
	/// <summary>
	/// Returns the running total across rolls and explosions, not just the last face.
	/// </summary>
	public int GetDieValue() {
		return _dieRollTotalValue;
	}
	
	/// <summary>
	/// Clears both the running total and the last face, so the next ExplodeDie check sees 0 until a
	/// new roll settles.
	/// </summary>
	public void ClearValue() {
		_dieRollTotalValue = 0;
		_dieRollValue = 0;
	}
	
	// Update is called once per frame
	void Update () {

		// Searched by name on every frame until found.
		if (guiControl == null) {
			GameObject guiObject = GameObject.Find("GUIObject");
			
			if(guiObject != null)
				guiControl = guiObject.GetComponent<GUIStuff>();
		}
		
		switch(dieState) {
		// In Staging the preview spins on its own; in Shaking and Rolling it copies the physical
		// die's rotation.
		case DieState.Staging:
			if(_previewDieTransform != null) {
				_previewDieTransform.Rotate(_previewRotateSpeed * Time.deltaTime, 0, 0);			
			}
			break;
			
		case DieState.Shaking:
			if(_previewDieTransform != null) {
				_previewDieTransform.rotation = _dieTransform.rotation;
			}
			break;

		case DieState.Rolling:
			if(_previewDieTransform != null) {
				_previewDieTransform.rotation = _dieTransform.rotation;
			}
			
			// Both linear and angular speed must drop below 0.001 before the face is read, so a
			// die still spinning in place keeps Rolling.
			if (_dieRigidBody.velocity.magnitude < 0.001f) {
				if(_dieRigidBody.angularVelocity.magnitude < 0.001f) {
					FinalizeDie();
					// Set after FinalizeDie, so the die reaches Showing even when UnlockDie
					// returned early because the selector was active.
					dieState = DieState.Showing;
				}
			}
			break;
			
		case DieState.Showing:
			break;
		}	
		
		
		// The detonator is created in one frame and its component is looked up in the next frame.
		if(_DetonatorObject == null) {
			_DetonatorObject = Instantiate(_diceMgr.ExploderObject, Vector3.zero, Quaternion.identity) as GameObject;
			_DetonatorObject.transform.parent = transform;
		} else {
			if(_explodeScript == null) {
				_explodeScript = _DetonatorObject.GetComponent<Detonator>();
			}
		}
		
	}
	
	/// <summary>
	/// Locked and disabled dice stay as they are. Others go back to the hidden, held, spinning
	/// state through ResetDie.
	/// </summary>
	public void Shake()
	{
		if(dieState != DieState.Locked && DieEnabled) {
			_dieScript.ResetDie();
			dieState = DieState.Shaking;
		}
	}
	
	/// <summary>
	/// DiePhysics.Release ignores a die that is already launched, but the state still becomes
	/// Flying.
	/// </summary>
	public void Throw()
	{
		if(DieEnabled) {
			_dieScript.Release(_throwSpawn, _throwDirection);
			dieState = DieState.Flying;
		}
	}
	
	/// <summary>
	/// Reads the top face, adds it to the total and passes it to the preview. A disabled die
	/// records 0 as its last face and leaves its total unchanged.
	/// </summary>
	void FinalizeDie() {
		
		if(DieEnabled) {
		
			_dieRollValue = _dieScript.CalcSideUp();
			_dieRollTotalValue = _dieRollTotalValue + _dieRollValue;
			_previewDie.GetComponent<PreviewDie>().Finalize(_dieRollValue);
			
			UnlockDie (false);
		} else {
			_dieRollValue = 0;
		}
	}
}
