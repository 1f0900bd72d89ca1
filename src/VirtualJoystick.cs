using System;
using UnityEngine;

/// <summary>
/// The first line of a single-instance on-screen joystick whose thumb follows the touch within half
/// the background width and never moves below centre.
/// </summary>
public class VirtualJoystick : CalletorBehaviour
{
	//Public Singletons
	private static VirtualJoystick sInstance;

	public static VirtualJoystick Get 
	{ 
		get { return sInstance; }
	}


	//Public Properties

	public Vector2 Size
	{
		get { Vector2 vSize = new Vector2(mWidth, mHeight); return vSize; } //Return width and height of sprite
	} 

	//Public Variables
	public UISprite ThumbSprite;			//The red dot that moves within joystick background
	public UITexture MySprite;
	public Camera MyCamera;

	//Private Variables
	float mWidth;							//Width of joystick background
	float mHeight;							//Height of joystick background
	Vector2 mScreenPos;						//Position of joystick
	Vector3 mTouch;							//Position of Touch Input
    Vector3 mThumbPosition;					//Position of thumb
    
    //--------------
	//Awake Function
	//--------------
    protected override void Awake()
    {
        // Whichever instance wakes last becomes Get; earlier instances are not destroyed.
        sInstance = this;
    }

	//-------------
	//Start Function
	//-------------
	void Start () 
	{
		DebugUtils.LogMessage(MessageFilter.Input, "VirtualJoystick: *********************************************");
		//asserts to make sure that the developer has assigned all needed variables
        DebugUtils.AssertMessage(ThumbSprite != null, "EEEK! Thumbsprite == null!");
		DebugUtils.AssertMessage(MySprite != null, "EEEK! MySprite == null!");
		DebugUtils.AssertMessage(MyCamera != null, "EEEK! MyCamera == null!");

		mWidth = MySprite.width;	//assign width
		mHeight = MySprite.height;	//assign height
	}
	
	//---------------
	//Update Function
	//---------------
	void Update () 
	{
		UpdateThumbPosition();				  //run function which moves the thumb to the touch position
	}
	
	//-----------------------
	//UpdateThumbPosition Function
	//-----------------------
	void UpdateThumbPosition()
	{
		//If the gesture is not being actively used ...
		if (ControlSystem.IsControlIconPressed == false)
		{
			//Reset the position to its original position
			ResetTouchPosition();
		}

		//Set thumb posiion
		ThumbSprite.gameObject.transform.localPosition = mThumbPosition;
	}

	//-----------------
	//GetPosition Function
	//-----------------
	public Vector2 GetPosition()
	{
		//use camera to work out the screen position of our 3D world position
		Vector2 vScreenPosition = MyCamera.WorldToScreenPoint( gameObject.transform.position );

		//Remove center of screen
		mScreenPos = new Vector2(vScreenPosition.x - Screen.width / 2, vScreenPosition.y - Screen.height / 2);

        return mScreenPos;
	}

	//-----------------------
	//GetRatio Function
	//-----------------------
	public float GetRatio() {

		float xPos = gameObject.transform.localPosition.x;

		//use camera to work out the screen position of our 3D world position
		Vector2 vScreenPosition = MyCamera.WorldToScreenPoint( gameObject.transform.position );
		float xScreenPosition = vScreenPosition.x - Screen.width / 2;
		
		// The ratio of local x units to screen pixels; it divides by the joystick's screen x
		// offset, so a joystick at horizontal screen centre divides by zero.
		float ratio = Mathf.Abs(Mathf.RoundToInt(xPos) / xScreenPosition);
		
		return ratio;
	}
	
	//-----------------------
	//SetTouchPosition Function
	//-----------------------
	public void SetTouchPosition( Vector3 newPos )
	{
		float xPos = GetRatio();

		DebugUtils.LogMessage(MessageFilter.Input, "VirtualJoystick: xPos: " + xPos + " ***********************************************");
		
		mTouch = newPos;	//Assign touch position to variable mTouch (private Vector3 with publically assignable value)
		
		DebugUtils.LogMessage(MessageFilter.Input, "SetTouchPosition: " + mTouch);  //Display position of touch input
		
		Vector2 vLocalTouchPosition = mTouch;           //Convert to Vector2
		vLocalTouchPosition -= new Vector2(Screen.width/2, Screen.height/2); //Get touch position in 2D screen coordinates
		vLocalTouchPosition -= GetPosition();	  		//Get position relative to where our Joystick is
		DebugUtils.LogMessage(MessageFilter.Input, "Delta: " + vLocalTouchPosition);			//Display distance away from centre of joystick as a debug

		float maxDistance = mWidth / 2f;				//Work out maximum allowed distance of the Thumb
		// The limit is half the width in local units divided by the ratio; e.g. width 200 and
		// ratio 2 gives 50.
		maxDistance /= xPos;
		//Make sure that position stays within bounds
		//If it is
		if ( vLocalTouchPosition.magnitude > maxDistance)
		{
			//Normalize then multiply by max distance to prevent stretching
			vLocalTouchPosition = vLocalTouchPosition * maxDistance / vLocalTouchPosition.magnitude;
		}
		
		//This is to prevent downwards movement for this specific game
		if (vLocalTouchPosition.y < 0f)
		{
			vLocalTouchPosition.y = 0f;
		}

		//Assign new position for thumb
		vLocalTouchPosition *= xPos;
        mThumbPosition = vLocalTouchPosition;
	}

	//-----------------------
	//ResetTouchPosition Function
	//-----------------------
	public void ResetTouchPosition()
	{
		mTouch = Vector3.zero;			//Reset original mTouch to Vector3.zero
		mThumbPosition = Vector3.zero;	//Reset thumb to Vector3.zero
	}
	

}
