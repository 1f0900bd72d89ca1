using UnityEngine;

[System.Serializable]
public class JoystickControls : ControlSystem
{
	public float mRunTapSeperation;

	public float mRunningAccelerationRate;		//Used when you are running
	public float mAccelerationRate;
	public float mDecelerationRate;

	public float mStoppedTurnRate;
	public float mTopSpeedTurnRate;
	public float mWalkSpeedTurnRate;
	public float mLastTargetLockout = 1.0f;

	public float mInteractionRange = 3.5f;

	private float mRunTapTime = 0.0f;
	private float mSpeedScale = 0.0f;
	private float mCurrentSpeed = 0.0f;
	private bool mRunning = false;

	private bool mIsAccelerating = false;
	private Vector3 mTouchPosition = Vector3.zero;
	private Vector3 mLastPos = new Vector3();
	private Vector3 mCurrentVelocity = Vector3.zero;
	private Vector3 mCurrentDirection = Vector3.zero;

	private float yRot = 0.0f;
	private bool mTurning = false;

	private float mCurrentTimeElapsed = 0.0f;
	private float mMaxRunningTimeToDoTheRunOutAnimation = 8.0f;

	private float mPreviousDeltaDirection = 0.0f;

	private MonoBehaviour mRouteTo = null;
	private MonoBehaviour mLastTarget = null;

	public override void Update()
	{
		base.Update();

		// Acceleration follows the on-screen stick every frame, overriding what the touch handlers
		// set.
		mIsAccelerating = OnScreenJoystick.Get.Any();

		if(InputManager.Get().IsInputLocked || IsControlLocked)
		{
			// While locked, speed drops to zero at once, with no deceleration, and no movement or
			// turning runs.
			mCurrentSpeed = 0.0f;
			return;
		}

		float TurnRate = 0.0f;
		if(mIsAccelerating)
			TurnRate = Mathf.Lerp(GetMaxTurnRate(), mStoppedTurnRate, (1.0f - (mCurrentSpeed / GetMaxSpeed())));

		Vector3 Euler = CalculateTurnAngle( TurnRate );
		
		// adjust the speed
		UpdateSpeed();

		// convert to forwards vector.
		Vector3 FinalDirection = CalculateMoveDirection( Euler );

		// Scale Run to fit joystick position.
		mSpeedScale = CalculateSpeedScale();
		// mSpeedScale is at least 0.001, so the step never fully vanishes while speed is non-zero.
		FinalDirection *= mSpeedScale;
		
		MoveToDestination( FinalDirection );

		// Runs after CalculateSpeedScale, which is what decides mRunning for this frame.
		UpdateRunning();
	}
	
	public override void Initialise( DinoBehavior xBehaviour )
	{
		base.Initialise(xBehaviour);

		mControlSystemType = eControlSystem.eTankControl;
		
		SetMaxSpeed( m_MaxWalkSpeed );

		mLastPos = mBehaviour.transform.position;
		mCurrentDirection = mBehaviour.GetForwardVector();
		mCurrentVelocity = Vector3.zero;
		mCurrentSpeed = 0.0f;
		mIsAccelerating = false;
		mBehaviour.IsRunningALot = false;
		mCurrentTimeElapsed = 0.0f;
		// Keeps the configured speeds in reference fields before any later change.
		mMaxRunSpeedReference = m_MaxRunSpeed;
		mMaxWalkSpeedReference = m_MaxWalkSpeed;
	}

    public override void Register()
    {
        if (mRegistered)
            return;

        DebugUtils.LogMessage(MessageFilter.Input, mBehaviour.name + " Registering JoystickControls");

        // Since the OnscreenJoystick does its own input checking, we don't care about the type of input that is used.
        // Tap and longtouch are used for runners and forcing movement.

        InputManager.Get().Tap.Single += HandleSingle;
        InputManager.Get().Tap.Double += HandleDouble;
        InputManager.Get().LongTouch.LongTouchStart += HandleLongTouchStart;
        InputManager.Get().LongTouch.LongTouchProgress += HandleLongTouchProgress;
        InputManager.Get().LongTouch.LongTouchEnd += HandleLongTouchEnd;
        mRegistered = true;
    }

	public override void Unregister()
    {
        if (!mRegistered)
            return;
        DebugUtils.LogMessage(MessageFilter.Input, mBehaviour.name + " Unregistering JoystickControls");

		InputManager.Get().Tap.Single -= HandleSingle;
        InputManager.Get().Tap.Double -= HandleDouble;
		InputManager.Get().LongTouch.LongTouchStart -= HandleLongTouchStart;
		InputManager.Get().LongTouch.LongTouchProgress -= HandleLongTouchProgress;
		InputManager.Get().LongTouch.LongTouchEnd -= HandleLongTouchEnd;
		mRegistered = false;
    }

	#region Query Functions
	public override float GetSpeed()
	{
		return mCurrentSpeed;
	}

	public override Vector3 GetVelocity()
	{
		return mCurrentVelocity;
	}
	public override Vector3 GetDirection()
	{
		return mCurrentDirection;
	}
	public override void SetDirection( Vector3 xDirection )
	{
		mCurrentDirection = xDirection;
		// Resetting mLastPos avoids LateUpdate treating a teleport as movement.
		mLastPos = mBehaviour.transform.position;
	}

	#endregion

	public override void LateUpdate()
	{
		// Velocity is the per-frame displacement, not per second. Direction keeps its last value
		// while standing still, and stays flat with y = 0, though it is then no longer unit
		// length.
		mCurrentVelocity = mBehaviour.transform.position - mLastPos;
		if(!Mathf.Approximately( mCurrentVelocity.sqrMagnitude, 0.0f ))
		{
			mCurrentDirection =  mCurrentVelocity.normalized;
			mCurrentDirection.y = 0.0f;
		}
		mLastPos = mBehaviour.transform.position;
	}

	public override float GetMaxSpeed()
	{
		// Also sets the base max speed as a side effect, so each call switches the cap between run
		// and walk.
		if(mRunning)	//If we are going to be running
		{
			SetMaxSpeed( m_MaxRunSpeed );
			return base.GetMaxSpeed();
		}
		else
		{
			SetMaxSpeed( m_MaxWalkSpeed );
			return base.GetMaxSpeed();
		}
	}

	public void SetStopped()
	{
		mCurrentSpeed = 0.0f;
		mIsAccelerating = false;
		mRunning = false;
	}

	public float GetAccelerationRate()
	{
		if( mRunning )
			return mRunningAccelerationRate;
		else
			return mAccelerationRate;
	}

	private void MoveToDestination( Vector3 moveDirection )
	{
		Vector3 wantedPosition = mBehaviour.transform.position + moveDirection;
		// Casts down from 100 units above the target, so the move only happens if ground lies
		// below the destination.
		wantedPosition.y += 100.0f;
		Ray cRay = new Ray( wantedPosition, Vector3.down );
		Vector3 vTerrainHit = Vector3.zero;
		if( mNavHandler.GetRayToGeometryTouch( cRay, out vTerrainHit ) && mNavHandler.GetNavMeshAgent().enabled )
		{
			mNavHandler.GetNavMeshAgent().Move( moveDirection );
		}
		else
		{}
	}

	Vector3 CalculateTurnAngle( float currentTurnRate )
	{
		Vector3 Euler = new Vector3( mBehaviour.GetAlignedTransform().eulerAngles.x,
									 yRot,
									 mBehaviour.GetAlignedTransform().eulerAngles.z );

		float fHorizAxis;
		float TurnFactor = 0.15f; // Amount of turnrate to use. The JoyStick always go -1 to 1 regardless of how far the joystick is actually being moved. (360 * fHorizAxis) * Time.deltaTime produce too much turn, and the dinosaur spins around. So factor it down.
		if(OnScreenJoystick.Get.Left())
		{
			fHorizAxis = -TurnFactor;
			DebugUtils.LogMessage("fHorizAxis: " + fHorizAxis);
			mTurning = true;
		}
		else if(OnScreenJoystick.Get.Right())
		{
			fHorizAxis = TurnFactor;
			mTurning = true;
		}
		else
		{
			fHorizAxis = 0.0f;
			mTurning = false;
		}
		DebugUtils.LogMessage("fHorizAxis: " + fHorizAxis);

		// yRot builds up without bound, and only the returned Euler is wrapped into 0..360.
		yRot += fHorizAxis * currentTurnRate;
		Euler.y = yRot;// EULER ANGLES METHOD.	// we need to convert the angle to no-negatives.

		// The delta is the shortest signed angle from the last wrapped angle to the new one, so
		// it stays small whatever range yRot is in.
		mBehaviour.DeltaDirection = Mathf.DeltaAngle( mPreviousDeltaDirection, Euler.y );

		Euler.y = WrapAngle( Euler.y );

		mPreviousDeltaDirection = Euler.y;

		return Euler;
	}

	Vector3 CalculateMoveDirection( Vector3 TempEulerAngles )
	{
		Quaternion NewOrientation = Quaternion.Euler( TempEulerAngles );
		Vector3 NewDirection = new Vector3();
		NewDirection = Vector3.forward;
		NewDirection = NewOrientation * NewDirection;
		float fMaxTravelSpeed = mCurrentSpeed;

		float wee = 0.1f; //BANDAID fix, this is the sitaution if we are going super slow but also turned. the acceleeration works, so we get juddering.
		// Below 0.1 speed while turning, the step uses 0.1 so the dinosaur still creeps forward as
		// it turns.
		if( fMaxTravelSpeed < wee && mTurning )
		{
			DebugUtils.LogMessage("Bump1: " + mCurrentSpeed);
			fMaxTravelSpeed = wee;
		}

		// Only x and z are scaled. The y component, which comes from the aligned transform's pitch
		// and roll, stays unscaled.
		NewDirection.z *= Time.deltaTime * fMaxTravelSpeed;
		NewDirection.x *= Time.deltaTime * fMaxTravelSpeed;

		return NewDirection;
	}

	float CalculateSpeedScale()
	{
		// Up always gives 0.7 of the quarter height, so the ratio is 0.7, above the 0.66 run
		// point. Up means running, and anything else gives 0.001, which means walking.
		float fScreenVertHeight = Screen.height / 4;
		float fTouchLength = 0f;
        if (OnScreenJoystick.Get.Up())
        {
            fTouchLength =  fScreenVertHeight * 0.7f;
        }

		// Cap touch height at the screen vertical height
		if( fTouchLength > fScreenVertHeight )
		{
			fTouchLength = fScreenVertHeight;
		}

		float mRunPerc = fTouchLength / fScreenVertHeight;

		float Speed = 0.001f;
		if( mRunPerc < Speed )
		{
			mRunPerc = Speed;
		}

		// Check if it should be a run
		float rpMax = 0.66f;    // run point maximum.
		if( mRunPerc >= (rpMax) )
		{
			mRunning = true;
		}
		else
		{
			mRunning = false;
		}

		return mRunPerc;
	}

	float WrapAngle( float angle )
	{
		// The % operator keeps the sign, so negatives are then lifted into 0..360. For example,
		// -30 becomes 330.
		while( Mathf.Abs(angle) >= 360.0f )
            angle %= 360.0f;
        while( angle < 0.0f )
            angle += 360.0f;

		return angle;	
	}
	
	void UpdateSpeed()
	{
		if( mIsAccelerating )	//If you are accelerating
		{
			if( mCurrentSpeed < GetMaxSpeed() )
				mCurrentSpeed += GetAccelerationRate() * Time.deltaTime;
		}
		else
		{
            if(mCurrentSpeed > 0.0f)
                mCurrentSpeed -= mDecelerationRate * Time.deltaTime;
		}
		
		// Overshooting below zero fully stops and also clears mRunning.
		if(mCurrentSpeed < 0.0f)
			SetStopped();
		else if(mCurrentSpeed > GetMaxSpeed())
			mCurrentSpeed = GetMaxSpeed();
	}

	void UpdateRunning()
	{
		// Run time only counts above walk speed. After 8 seconds of it, the look-around plays once
		// until speed falls back.
		if(mCurrentSpeed <= m_MaxWalkSpeed)
		{
			mBehaviour.IsLerpRunLookAround = false;
			mCurrentTimeElapsed = 0.0f;
			mBehaviour.IsRunningALot = false;
		}
		else if(mBehaviour.IsRunningALot == false)
		{
			if(mCurrentTimeElapsed < mMaxRunningTimeToDoTheRunOutAnimation)
				mCurrentTimeElapsed += Time.deltaTime;
			else
			{
				mBehaviour.IsLerpRunLookAround = true;
				mBehaviour.PlayLookAround();
				mBehaviour.IsRunningALot = true;
			}
		}
	}

	#region Event Functions
	void HandleSingle(object sender, GestureEventArgs e)
	{
		if(PlayerManager.Get().PlayerBehavior != mBehaviour)
			return;

		mRunTapTime = Time.time;
	}

	void HandleDouble(object sender, GestureEventArgs e)
	{
		if(PlayerManager.Get().PlayerBehavior != mBehaviour)
			return;

		mBehaviour.HandleDouble();
	}

	void HandleLongTouchStart(object sender, GestureEventArgs e)
	{
		if( PlayerManager.Get().PlayerBehavior != mBehaviour )
			return;
	}
	void HandleLongTouchProgress(object sender, LongTouchEventArgs e)
	{
		if( PlayerManager.Get().PlayerBehavior != mBehaviour )
			return;

		DebugUtils.LogMessage("mIsAccelerating = true");
		mTouchPosition = e.Position;
	}
	void HandleLongTouchEnd(object sender, LongTouchEventArgs e)
	{
		if( PlayerManager.Get().PlayerBehavior != mBehaviour )
			return;

        // These values last only until the next Update, which reloads acceleration from the
        // joystick.
        mIsAccelerating = false;
		mRunning = false;
        if( IsControlLocked == true )
            return;

        MonoBehaviour targetBehaviour = NurturingResourceManager.Get().GetClosestPickUp();
        if( targetBehaviour == null )
            return;

        Pickup pickup = targetBehaviour.GetComponent<Pickup>();
        // Pickup and PickupProp are looked up on the same object only, not its children.
        PickupProp pickupProp = targetBehaviour.GetComponent<PickupProp>();  //I will rely on the fact that we don't need to make routes to avoid an extra child Prop component.
        if( pickup == null && pickupProp == null )
            return;

        // Props always start routing. Pickups only do so when marked MustBeTargetted.
        if( ( pickup != null && pickup.MustBeTargetted ) || pickupProp != null ) //Props don't actually have a targetting boolean (There needs to be unique targeting rules for Props)
        {
            mNavHandler.SetControlMethod( eControlSystem.eRouteToResource );
            // The control system is fetched again after the switch, and may not be a route
            // controller.
            RouteToResourceControls RouteTo = (RouteToResourceControls) mNavHandler.GetControlSystem();
            if( RouteTo != null ) //This is a possibility since the dinosaur could be too baby to route
            {
                RouteTo.SetResource( targetBehaviour );
            }
            // mLastTarget is set even when routing could not start.
            mLastTarget = targetBehaviour;
        }
	}

	#endregion

	float GetMaxTurnRate()
	{
		if(mRunning)
			return mTopSpeedTurnRate;
		else
			return mWalkSpeedTurnRate;
	}
}
