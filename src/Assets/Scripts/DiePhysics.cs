/*
 * Drives one physical die or coin. While held, it spins in place at random rates; Release throws
 * it with a random rotation, torque and force; and its first collision in flight tells the owning
 * DieManager it is rolling. Once the die rests, CalcSideUp reads the face from the name of its
 * highest child, and ResetDie returns it to the hidden, held state.
 */
using UnityEngine;

public class DiePhysics : MonoBehaviour {

	DieManager dieMgr;
	
	public int MaxDieValue;
	
	GameObject shakerObject;
	ShakerMover shaker;
	
	/// <summary>
	/// False while the die is held: Update spins it and Release may fire. Release sets the flag and
	/// ResetDie clears it.
	/// </summary>
	bool launched;
	public float launchForce = 500;
	
	public float rotateXRange = 800f;
	public float rotateYRange = 800f;
	public float rotateZRange = 800f;
	public float ForceXRotate;
	public float ForceYRotate;
	public float ForceZRotate;
	
	public float launchRotateRange = 30f;

	float rndRotateX;
	float rndRotateY;
	float rndRotateZ;
	
	float rotateX;
	float rotateY;
	float rotateZ;
	
	AudioSource HitAudio;
	public AudioClip HitSound;
	
	Transform myTransform;

	Vector3 startPos;
	

	/// <summary>
	/// Expects Init to have parented this die under a DieManager already. The spawn position is
	/// stored as the position ResetDie returns to.
	/// </summary>
	void Start () {
		myTransform = transform;
		
		startPos = myTransform.position;
		
		Transform parent = myTransform.parent;
		dieMgr = parent.GetComponent<DieManager>();
		HitAudio = gameObject.AddComponent<AudioSource>();
		HitAudio.clip = HitSound;
		HitAudio.loop = false;

		ResetDie();
	}
	
	// Update is called once per frame
	void Update () {

		
		if(shaker == null) {
			shakerObject = GameObject.Find("shaker");
			if(shakerObject != null) {
				shaker = shakerObject.GetComponent<ShakerMover>();
			}
		}
		
		if(!launched) {
			// Dice ROTATE due to shaker movements.
			transform.Rotate(rndRotateX * Time.deltaTime, rndRotateY * Time.deltaTime, rndRotateZ * Time.deltaTime);
		}
	}
	
	public void Release(Vector3 fromPos, Vector3 direction)
	{
		// A second call before ResetDie does nothing.
		if(!launched) {
			myTransform.position = fromPos;
			renderer.enabled = true;
			collider.enabled = true;
			launched = true;
			rigidbody.isKinematic = false;
			
		
			/// Add initial rotation
			rotateX = Random.Range(-launchRotateRange, launchRotateRange);
			rotateY = Random.Range(-launchRotateRange, launchRotateRange);
			rotateZ = Random.Range(-launchRotateRange, launchRotateRange);
			myTransform.Rotate(rotateX, rotateY, rotateZ);
			
			/// Add rotation during flight.
			rotateX = Random.Range(-launchRotateRange, launchRotateRange);
			rotateY = Random.Range(-launchRotateRange, launchRotateRange);
			rotateZ = Random.Range(-launchRotateRange, launchRotateRange);
			
			rigidbody.AddTorque(rotateX, rotateY, rotateZ); 
			
			/// Add initialForce. This is the throw speed.
			rigidbody.AddForce(direction * launchForce);
		}
	}
	
	public void ResetDie()
	{
		myTransform.position = startPos;
		rigidbody.isKinematic = true;
		renderer.enabled = false;
		collider.enabled = false;
		
		launched = false;
		
		/// get random numbers for rotation while being held...
		rndRotateX = Random.Range(-rotateXRange, rotateXRange) * 100;
		rndRotateY = Random.Range(-rotateYRange, rotateYRange) * 100;
		rndRotateZ = Random.Range(-rotateZRange, rotateZRange) * 100;
		
		if(rndRotateX < 0) rndRotateX += -ForceXRotate;
		else rndRotateX += ForceXRotate;

		if(rndRotateY < 0) rndRotateY += -ForceYRotate;
		else rndRotateY += ForceYRotate;
		
		if(rndRotateZ < 0) rndRotateZ += -ForceZRotate;
		else rndRotateZ += ForceZRotate;
	}
	
	void OnCollisionEnter(Collision other)
	{
		// Only the first hit in flight changes the state; later hits only play the sound.
		if(dieMgr.dieState == DieManager.DieState.Flying) {
			dieMgr.dieState = DieManager.DieState.Rolling;
		}
		
		if(AppManager.ShakeSoundEnabled) {
			HitAudio.Play();
		}
	}
	
	public void Clicked()
	{
		// Lock toggling is allowed only when the shaker reports that it cannot shake.
		if(!shaker.CanShake)
			dieMgr.ToggleLock();
	}
	
	public int CalcSideUp()
	{
		// Going with the highest transform value.
		float theHighestY = -5.0f;
		int theFoundValue = 0;
		string theFoundDie = string.Empty;
		
		// Only direct children are checked, and one must sit above y -5 to be found.
		foreach(Transform child in transform) {
			if(child.position.y > theHighestY) {
				theFoundDie = child.name;
				theHighestY = child.position.y;
			}
		}
		
		switch(theFoundDie) {
		case "Heads":
			theFoundValue = 1;
			break;
			
		case "Tails":
			theFoundValue = 0;
			break;
		
		default:
			int convertInt = -1;
			// TryParse writes 0 when the name is not a number, so such a face, or no face found at
			// all, gives 0.
			int.TryParse(theFoundDie, out convertInt);
			if(convertInt != -1) 
				theFoundValue = convertInt;
			break;
		}
		
		return theFoundValue;

	}
}
