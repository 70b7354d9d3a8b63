/*
 * Moves the camera between a resting pose tilted 45 degrees down and a pose looking straight down
 * at a point chosen through GoTo. While in that top-down pose, the player can pan by dragging and
 * change height by double-clicking. GoTo sets the target and the Entering state, and Update blends
 * position and rotation each frame until the camera is within 0.01 units of the target. It then
 * switches to Showing, where RunDragInput runs every frame. StartLeaving plays the blend in
 * reverse from wherever the camera is, and on arrival it snaps back to the start pose, returns to
 * Idle and re-readies the shaker.
 */
using UnityEngine;
public class CamControl : MonoBehaviour {

	/// <summary>
	/// Only Showing reads mouse input; Entering and Leaving are advanced by Update every frame
	/// until the camera reaches its target.
	/// </summary>
	public enum CamState {
		Idle,
		Entering,
		Showing,
		Leaving
	}
	
	public CamState camState;
	public GameObject GuiObject;
	
	GUIStuff guiControl;
	float showTimer;
	
	Transform myTransform;
	Vector3 startPos;
	Quaternion startRotation;
	public Vector3 endPosition;
	Quaternion endRotation;
	ShakerMover shaker;
	
	float showTime = 2f;
	float dragSpeed = 4f;
    Vector3 lastMousePos;
    Vector3 currentMousePos;
	float startTime;
    float journeyLength;
    public bool IsDragging = false;
    public bool IsScaling = false;
    /// <summary>
    /// Scales elapsed time into the interpolation fraction; large values make the enter and leave
    /// moves nearly instant.
    /// </summary>
    public float speed = 500000f;
    public Vector3 laVector = Vector3.zero;
    float scrollSpeed = 1;

    Vector3 lastCamPosition = Vector3.zero;
    float lastClickTime = 0.0f;
    float zoomTimeLimit = 0.2f;
    bool zoomTiming = false;
    bool zooming = false;
    Vector3 startZoomPosition = Vector3.zero;
    Vector3 endZoomPosition = Vector3.zero;
    /// <summary>
    /// The three camera heights cycled by double-click: from 4 or above to 3, from 3 up to 4 to 2,
    /// and from 2 up to 3 to 4.
    /// </summary>
    float zoom1Pos = 2f;
    float zoom2Pos = 3f;
    float zoom3Pos = 4f;
    float zoomDistance = 0f;
	
	// Use this for initialization
	void Start () {
		myTransform=transform;
		
		// The position set in the scene becomes the resting pose; GoTo measures its journey from
		// here, and Leaving returns here.
		startPos = myTransform.position;
		startRotation.eulerAngles = new Vector3(45f, 0f, 0f);
		endRotation.eulerAngles = new Vector3(90f, 0f, 0f);
		
		myTransform.rotation = startRotation;
		
		camState = CamState.Idle;
		guiControl = GuiObject.GetComponent<GUIStuff>();
	}

    void Update()
    {
        // The shaker is looked up by object name, and the lookup repeats every frame until it
        // succeeds.
        if (shaker == null)
        {
		    GameObject ShakerObject = GameObject.Find("shaker");
		    if (ShakerObject!=null)
		    {
			    shaker = ShakerObject.GetComponent<ShakerMover>();
		    }   
        }

        if (camState == CamState.Entering) {
            float distCovered = (Time.time-startTime) * speed;

            // With the default speed of 500000 and a journey of 5 units, 0.001 s gives 500 / 5 *
            // 20 = 2000, which Lerp clamps to 1, so the camera lands on the target within a frame
            // or two.
            float fracJourney = distCovered/journeyLength * 20f;
            
            myTransform.position = Vector3.Lerp(startPos, endPosition, fracJourney);
            myTransform.rotation = Quaternion.Lerp(startRotation, endRotation, fracJourney);
            if (Vector3.Distance(myTransform.position, endPosition)<0.01f)
            {
                camState = CamState.Showing;
            }
        }


        if (camState == CamState.Leaving) {
            float distCovered = (Time.time - startTime) * speed;
            float fracJourney = distCovered / journeyLength * 20f;
            
            myTransform.position = Vector3.Lerp(endPosition, startPos, fracJourney);
            myTransform.rotation = Quaternion.Lerp(endRotation, startRotation, fracJourney);
            if (Vector3.Distance(myTransform.position, startPos)<0.01f)
            {

                // Snapping removes the leftover offset of up to 0.01 units so the next GoTo starts
                // from the exact start pose.
                myTransform.position = startPos;
                myTransform.rotation = startRotation;
                camState = CamState.Idle;
                shaker.ReadyShaker();
            }
        }

        if (camState == CamState.Showing)
        {
            RunDragInput();
        }
    }

    void RunDragInput()
    {
	    // All clicks are ignored while the GUI reports it is busy, so drag and zoom state stay
	    // unchanged.
	    if (guiControl.IsBusy)
	    {
		    return;
	    }
	    if (Input.GetMouseButtonDown(0))
	    {
		    IsDragging = true;
            lastMousePos = Input.mousePosition;
            lastCamPosition = myTransform.position;

		    if (!zoomTiming)
		    {
			    zoomTiming = true;
			    lastClickTime = Time.time;
		    }
		    else
		    {
			    if ((Time.time - lastClickTime) < zoomTimeLimit)
			    {
				    zooming = true;
				    zoomTiming = false;
				    Vector3 zoomPosition = myTransform.position;
				    startZoomPosition = zoomPosition;

				    // After GoTo the height is 5, so successive double-clicks go 5 to 3, then 2,
				    // then 4, then 3 again; below 2 the height is left unchanged.
				    if (zoomPosition.y >= zoom3Pos)
				    {
					    zoomPosition.y = zoom2Pos;
				    }
				    else if (zoomPosition.y >= zoom2Pos)
				    {
					    zoomPosition.y = zoom1Pos;
				    }
				    else if (zoomPosition.y >= zoom1Pos)
				    {
					    zoomPosition.y = zoom3Pos;
				    }
				    endZoomPosition = zoomPosition;
				    zoomDistance = Vector3.Distance(startZoomPosition, endZoomPosition);
				    startTime = Time.time;

			    }
			    lastClickTime = Time.time;

		    }



	    }

        if (zooming)
        {
	        float distCovered = (Time.time - startTime) * speed;
	        float fracJourney = distCovered / zoomDistance * 20f;
	        myTransform.position = Vector3.Lerp(startZoomPosition, endZoomPosition, fracJourney);

	        if (Vector3.Distance(myTransform.position, endZoomPosition) < 0.01f)
	        {
		        zooming = false;
	        }
        }


	    if (Input.GetMouseButtonUp(0))
	    {
		    IsDragging = false;
		    lastMousePos = Input.mousePosition;
	    }
	    if (IsDragging)
	    {
            Vector3 tempPosition = myTransform.position;
            currentMousePos = Input.mousePosition;
            float diffx = currentMousePos.x - lastMousePos.x;
            float diffy = currentMousePos.y - lastMousePos.y;
		    // A move is applied only while x is still inside -5..5 in the direction of travel, so
		    // the camera can overshoot a bound by at most one step and then stops.
		    if ((diffx > 0.1f && myTransform.position.x >= -5f) || (diffx < -0.1f && myTransform.position.x <= 5f))
		    {
                
                // Screen.width / 4 is integer division; at 800 px wide the divisor is 200, so a
                // 100 px drag to the right moves the camera 0.5 units left.
                tempPosition.x -= (diffx / (Screen.width / 4));
            }
            if ((diffy > 0.1f && myTransform.position.z >= 1.5f) || (diffy < -0.1f && myTransform.position.z <= 12f))
                {
                tempPosition.z -= (diffy / (Screen.height/8));
            }

            myTransform.position = tempPosition;
            lastCamPosition = myTransform.position;
            lastMousePos = currentMousePos;
	    }
    }

    public void StartLeaving()
    {
        // The return trip starts from the current position, including any pan or zoom, while
        // journeyLength is still the one computed by the last GoTo.
        endPosition = myTransform.position;
        startTime = Time.time;
        camState=CamState.Leaving;
    }


    public void GoTo(Vector3 destination)
    {
        endPosition = destination;
        // laVector keeps the requested destination flattened onto the ground plane, while the
        // camera itself is placed at height 5 above it.
        laVector = endPosition;
        laVector.y = 0f;
        endPosition.y = 5;
        startTime = Time.time;
        journeyLength = Vector3.Distance(startPos,endPosition);
        camState = CamState.Entering;
    }
}
