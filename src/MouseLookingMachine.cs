/*
 * Turns a one-finger drag into yaw and pitch angles and applies them as rotations every frame. A
 * touch in the active screen region becomes the anchor. Each later frame adds the anchor-to-finger
 * offset, scaled by sensitivity and frame time, to the previous angles, then eases the anchor
 * toward the finger. The angles are wrapped, clamped and composed with the starting rotation. With
 * bothAxis they are copied to OtherObject and the camera is eased toward them; otherwise pitch
 * stays on this object and yaw may go to forRoot.
 */
using UnityEngine;

public class MouseLookingMachine : MonoBehaviour {
	/// <summary>
	/// Set by the first instance to reach Start; later instances leave it unchanged.
	/// </summary>
	public static MouseLookingMachine instance;
	
	public float sensitivityX = 1F;
	public float sensitivityY = 1F;
	
	public float minimumX = -360F;
	public float maximumX = 360F;
	
	public float minimumY = -60F;
	public float maximumY = 60F;
	public float rotationX = 0F;
	public float rotationY = 0F;
	/// <summary>
	/// Angles applied last frame; each frame's drag offset is added to these, which is how rotation
	/// builds up.
	/// </summary>
	float rotationXtemp=0F;
	float rotationYtemp=0F;
	Quaternion originalRotation = Quaternion.identity;
	/// <summary>
	/// Extra pitch offset set by Stun; Update moves it 1/20 of the way back to zero each frame, so
	/// 10 becomes 9.5, then 9.025.
	/// </summary>
	float stunY=0F;
    public GameObject Rotation;

    public float delayMouse = 1f;
    Vector2 controllerPositionTemp;
    Vector2 controllerPositionNext;
    public bool leftTouch = true;
    public bool bothAxis = true;
    public Texture2D tex;
    Rect bounds;
    int width;
    public Transform forRoot;
    public int machineId;
    public GameObject Cam;
    public GameObject OtherObject;
    /// <summary>
    /// Index of the touch that owns the drag, or -1 while there are no touches.
    /// </summary>
    int index = - 1;
    void Awake()
    {

        bounds = new Rect(0, 0, Screen.width / 6, Screen.height);
    }

    void Start()
    {
		if(instance ==null)
			instance=this;
        // Make the rigid body not change rotation
        if (GetComponent<Rigidbody>())
			GetComponent<Rigidbody>().freezeRotation = true;
        // Rotation's world rotation at start becomes the base for every localRotation below;
        // without it the base stays identity.
        if (Rotation != null)
            originalRotation = Rotation.transform.rotation;
       

    }

    /// <summary>
    /// Sign applied to the vertical drag; -1 inverts pitch.
    /// </summary>
    public int dir = 1;
	void FixedUpdate()
    {

	}

	void Update ()
    {

        if (Input.touchCount <= 0)
            index = -1;
			// Runs every frame whatever the touch count, because the if above covers only the
			// index reset, so sensitivityX replaces any inspector value of sensitivityY.
			sensitivityY=sensitivityX;
		
		 stunY+=(0-stunY)/20;
        for (int i = 0; i < Input.touchCount; i ++)
        {
            if (leftTouch)
            {
                Touch touch = Input.touches[i];
                // Touches right of width/2 + width/3.3 (803 px on a 1000 px screen) are ignored
                // for looking; any touch left of that can start a drag.
                if (touch.position.x > Screen.width / 2 + Screen.width / 3.3f)
                {
                    
                    if (touch.phase == TouchPhase.Began)
                    {
                       
                    }else if (touch.phase == TouchPhase.Ended)
                    {
                      
                    }
                }else{
                    if (touch.phase == TouchPhase.Began)
                    {

                        // y is flipped to a top-left origin, so dragging upward gives a negative
                        // vertical offset before dir is applied.
                        controllerPositionNext = new Vector2(touch.position.x, Screen.height - touch.position.y);
                        controllerPositionTemp = controllerPositionNext;
                        index = i;
                    }
                    else if (index == i)
                    {
                        controllerPositionNext = new Vector2(touch.position.x, Screen.height - touch.position.y);
                        Vector2 controllerMovement = controllerPositionNext - controllerPositionTemp;
                        rotationX = rotationXtemp + controllerMovement.x * sensitivityX * Time.deltaTime;
                        rotationY = rotationYtemp + dir * controllerMovement.y * sensitivityY * Time.deltaTime;

                        // Easing the anchor 40% toward the finger makes a held finger's offset
                        // shrink: a 100 px offset adds 100, then 60, then 36, so rotation drifts
                        // briefly and settles.
                        controllerPositionTemp = Vector2.Lerp(controllerPositionTemp, controllerPositionNext, 0.4f);

                        
                        if (touch.phase == TouchPhase.Ended)
                        {
                            // When the owning finger lifts, the drag is re-anchored on the
                            // remaining finger and the frame returns before any rotation is
                            // applied, so the switch adds no offset.
                            if (Input.touchCount == 2 && index == 0)
                            {
                                
                                controllerPositionNext = new Vector2(Input.touches[1].position.x, Screen.height - Input.touches[1].position.y);
                                controllerPositionTemp = controllerPositionNext;
                                index = 0;
                                return;
                            }
                            else if (Input.touchCount == 1)
                            {
                                
                                controllerPositionNext = new Vector2(Input.touches[0].position.x, Screen.height - Input.touches[0].position.y);
                                controllerPositionTemp = controllerPositionNext;
                                index = 0;
                                return;
                            }
                        }
                        break;
                    }
                    break;
                }
            }else
            {
                // Mirrored layout: touches left of width/2 - width/6, one third across, are
                // ignored, and the first touch right of it drives looking. This branch tracks no
                // owner index and eases the anchor by 0.5.
                if (Input.GetTouch(i).position.x < Screen.width / 2 - Screen.width / 6)
                {
                    if (Input.GetTouch(i).phase == TouchPhase.Began)
                    {
                    }else if (Input.GetTouch(i).phase == TouchPhase.Ended)
                    {
                       
                    }
                } else{
                    if (Input.GetTouch(i).phase == TouchPhase.Began)
                    {
                        controllerPositionNext = new Vector2(Input.GetTouch(i).position.x, Screen.height - Input.GetTouch(i).position.y);
                        controllerPositionTemp = controllerPositionNext;
                    }
                    else
                    {
                        controllerPositionNext = new Vector2(Input.GetTouch(i).position.x, Screen.height - Input.GetTouch(i).position.y);
                        Vector2 controllerMovement = controllerPositionNext - controllerPositionTemp;
                        rotationX = rotationXtemp + controllerMovement.x * sensitivityX * Time.deltaTime;
                        rotationY = rotationYtemp + dir * controllerMovement.y * sensitivityY * Time.deltaTime;
                        controllerPositionTemp = Vector2.Lerp(controllerPositionTemp, controllerPositionNext, 0.5f);
                    }
                    break;
                }
            }
            
        }

        // A lone finger not yet marked as owner is adopted and re-anchored, so the next frame
        // measures from its current position.
        if (Input.touchCount == 1 && index!=0)
        {

            controllerPositionNext = new Vector2(Input.touches[0].position.x, Screen.height - Input.touches[0].position.y);
            controllerPositionTemp = controllerPositionNext;
            index = 0;
        }


        // Yaw and its stored value reset to 0 at ±360.
        if (rotationX >= 360f)
        {
            rotationX = 0.0f;
            rotationXtemp = 0.0f;
        }

        if (rotationX <= -360f)
        {
            rotationX = 0.0f;
            rotationXtemp = 0.0f;
        }
        rotationX = ClampAngle(rotationX, minimumX, maximumX);
        rotationY = ClampAngle(rotationY, minimumY, maximumY);

        Quaternion xQuaternion = Quaternion.AngleAxis(rotationX, Vector3.up);
        // Pitch turns about Vector3.left with a negated angle, and stunY is added first.
        Quaternion yQuaternion = Quaternion.AngleAxis(-(rotationY+stunY), Vector3.left);

        if (bothAxis)
        {
            gameObject.transform.localRotation = originalRotation * xQuaternion *yQuaternion;
            OtherObject.transform.localRotation = gameObject.transform.localRotation;
            // A t of deltaTime * 4.5 moves the camera about 7.5% of the way per frame at 60 fps,
            // so it trails the object.
            Cam.transform.rotation = Quaternion.Slerp(Cam.transform.rotation, transform.rotation, Time.deltaTime * 4.5f);
        }
        else
        {
            if(forRoot!=null)
            {
                // Split mode: pitch stays on this object and yaw goes to forRoot, both built on
                // the same base.
                transform.localRotation = originalRotation *yQuaternion;
                forRoot.localRotation=originalRotation * xQuaternion;
            }else{
                transform.localRotation = originalRotation * yQuaternion;
            }
        }

        rotationXtemp = rotationX;
        rotationYtemp = rotationY;





    }

	void Stun (float val)
	{
		stunY=val;
	}


	/// <summary>
	/// Wraps once by 360, then clamps: with limits of -60 to 60, 370 becomes 10 and 420 becomes 60.
	/// </summary>
	static float ClampAngle (float angle, float min, float max)
	{
		if (angle < -360F)
			angle += 360F;
		if (angle > 360F)
			angle -= 360F;
		return Mathf.Clamp (angle, min, max);
	}
}
