/*
 * Touch-driven steering for the player's dinosaur. Holding a touch accelerates, the touch's
 * horizontal screen position turns the dinosaur, and its vertical position scales speed and
 * decides between walking and running. Each Update computes a turn, updates speed, builds a
 * per-frame move vector and hands it to the nav mesh agent, while LateUpdate derives velocity and
 * facing from how far the transform actually moved. Releasing the touch stops acceleration and,
 * when the nearest pickup must be targeted, switches the navigation handler to
 * RouteToResourceControls.
 */
using UnityEngine;
using System;

[Serializable]
public class TankControls : ControlSystem
{
	public float mInteractionRange = 3.5f;
	
	public float mLastTargetLockout = 1.0f;
	
	/// <summary>
	/// Last long-touch position in screen pixels; it is kept after release, so steering and speed
	/// scaling keep using it while the dinosaur decelerates.
	/// </summary>
	Vector3 mTouchPosition = Vector3.zero;

	public float mRunTapSeperation;
	
	public float mRunningAccelerationRate;
	public float mAccelerationRate;
	public float mDecelerationRate;
	
	public float mStoppedTurnRate;
	public float mTopSpeedTurnRate;
	public float mWalkSpeedTurnRate;
	
	float mRunTapTime = 0f;
	private float mSpeedScale = 0f;
	private float mCurrentSpeed = 0f;
	
	private bool mRunning = false;
	private bool mIsAccelerating = false;

	Vector3 mLastPos;
    Vector3 mCurrentVelocity;
	private Vector3 mCurrentDirection;
	
	bool mTurning = false;

	private float mCurrentTimeElapsed = 0;
	private float mPreviousDeltaDirection = 0;

	/// <summary>
	/// Seconds of continuous movement above walk speed before the look-around animation plays.
	/// </summary>
	private float maxRunningTimeToDoTheRunOutAnimation = 8;
	MonoBehaviour mRouteTo;
	MonoBehaviour mLastTarget;

	public override void Update()
	{
		base.Update();

		if(InputManager.Get().IsInputLocked || IsControlLocked)
		{
			// Locked input zeroes the speed at once instead of decelerating.
			mCurrentSpeed = 0.0f;
			return;
		}
		
		float fCurrentTurnRate = 0.0f;
		// The turn rate stays zero unless a touch is held. Example: at max speed the lerp factor
		// is 0 and the rate equals GetMaxTurnRate; at half max speed it lies midway between that
		// and mStoppedTurnRate.
		if(mIsAccelerating == true)
			fCurrentTurnRate = Mathf.Lerp(GetMaxTurnRate(), mStoppedTurnRate, 1.0f - (mCurrentSpeed / GetMaxSpeed()));
		
		Vector3 xTurnAmount = CalculateTurnAngle(fCurrentTurnRate);
		
		UpdateSpeed();
		
		Vector3 xMoveDirection = CalculateMoveDirection(xTurnAmount);
		mSpeedScale = CalculateSpeedScale();
		xMoveDirection = xMoveDirection * mSpeedScale;

		MoveToDestination(xMoveDirection);
		
		UpdateRunning();
	}
	

	public override void Initialise(DinoBehavior xBehaviour)
	{
		base.Initialise(xBehaviour);
		mControlSystemType = eControlSystem.eTankControl;

		SetMaxSpeed(m_MaxWalkSpeed);

		mLastPos = mBehaviour.transform.position;
		mCurrentDirection = mBehaviour.GetForwardVector();
		mCurrentVelocity = Vector3.zero;
		mCurrentSpeed = 0.0f;
		mIsAccelerating = false;
		mBehaviour.IsRunningALot = false;
		mCurrentTimeElapsed = 0;

		mMaxRunSpeedReference = m_MaxRunSpeed;
		mMaxWalkSpeedReference = m_MaxWalkSpeed;
	}
	
	
	public override void Register()
	{
		if(mRegistered)
			return;

		DebugUtils.LogMessage(MessageFilter.Input, mBehaviour.name + " Registering TankControls");

		// Tap
		InputManager.Get().Tap.Single += HandleSingle;
		InputManager.Get().Tap.Double += HandleDouble;
		
		// Hold
		InputManager.Get().LongTouch.LongTouchStart   += HandleLongTouchStart;
		InputManager.Get().LongTouch.LongTouchProgress+= HandleLongTouchProgress;
		InputManager.Get().LongTouch.LongTouchEnd     += HandleLongTouchEnd;

		mRegistered = true;
	}
	
	public override void Unregister()
	{
		if(!mRegistered)
			return;

		DebugUtils.LogMessage(MessageFilter.Input, mBehaviour.name + " Unregistering TankControls");

		InputManager.Get().Tap.Single -= HandleSingle;
		InputManager.Get().Tap.Double -= HandleDouble;
			
		InputManager.Get().LongTouch.LongTouchStart    -= HandleLongTouchStart;
		InputManager.Get().LongTouch.LongTouchProgress -= HandleLongTouchProgress;
		InputManager.Get().LongTouch.LongTouchEnd      -= HandleLongTouchEnd;

		mRegistered = false;
	}

	public override float GetSpeed()
	{
		// Scaled speeds under 1 are reported as zero, which CalculateMoveDirection and
		// CalculateSpeedScale treat as stopped.
		float xCurrentSpeed = mCurrentSpeed * mSpeedScale;
		if (xCurrentSpeed < 1.0f)
		{
			return 0.0f;
		}
		return xCurrentSpeed;
	}

	public override Vector3 GetVelocity()
	{
		return mCurrentVelocity;
	}

    public override Vector3 GetDirection()
    {
        return mCurrentDirection;
    }

	public override void SetDirection(Vector3 xDirection)
	{
		mCurrentDirection = xDirection;
		mLastPos = mBehaviour.transform.position;
	}

	public override void LateUpdate()
	{
		// Velocity is the displacement since the last LateUpdate, measured per frame rather than
		// per second.
		mCurrentVelocity = mBehaviour.transform.position - mLastPos;

		// Facing updates only when the dinosaur actually moved; y is zeroed after normalising, to
		// keep the direction horizontal.
		if (!Mathf.Approximately(mCurrentVelocity.sqrMagnitude, 0.0f))
		{
			mCurrentDirection = mCurrentVelocity.normalized;
			mCurrentDirection.y = 0;
		}

		mLastPos = mBehaviour.transform.position;
	}
	
	
	public override float GetMaxSpeed()
	{
		if (mRunning)
		{
			SetMaxSpeed(m_MaxRunSpeed);
			return base.GetMaxSpeed();
		}
		SetMaxSpeed(m_MaxWalkSpeed);
		return base.GetMaxSpeed();
	}


	public void SetStopped()
	{
		mCurrentSpeed = 0.0f;
		mIsAccelerating = false;
		mRunning = false;
	}


	public float GetAccelerationRate()
	{
		if (mRunning)
		{
			return mRunningAccelerationRate;
		}
		return mAccelerationRate;
	}

	private void MoveToDestination(Vector3 moveDirection)
	{
		Vector3 xNewPosition = mBehaviour.transform.position + moveDirection;
		// The ray starts 100 units above the target point so it can hit the ground below; the
		// agent moves only when ground is hit and the agent is enabled.
		xNewPosition.y += 100.0f;

		// Cast ray down to floor..
		Ray xRayToDest = new Ray(xNewPosition, Vector3.down);


		Vector3 xIntersectPoint = Vector3.zero;
		if(mNavHandler.GetRayToGeometryTouch(xRayToDest, out xIntersectPoint))
		{
			if(mNavHandler.GetNavMeshAgent().enabled == true)
				mNavHandler.GetNavMeshAgent().Move(moveDirection);
		}
	}
	
	private Vector3 CalculateTurnAngle(float currentTurnRate)
	{
		Vector3 TempEulerAngles = mBehaviour.GetAlignedTransform().eulerAngles;
		
		// Maps touch x to the range -1 to 1 from the left edge to the right. Example: on a
		// 1000-wide screen, x 750 gives (-1000 + 1500) / 1000 = 0.5; values under 0.05 in size
		// count as no turn.
		float fTurnCoeff = (-Screen.width + (mTouchPosition.x * 2.0f)) * (1.0f / Screen.width);
		fTurnCoeff = Mathf.Clamp(fTurnCoeff, -1.0f, 1.0f);
		
		if (Mathf.Abs(fTurnCoeff) < 0.05f)
		{
			fTurnCoeff = 0;
			mTurning = false;
		}
		else
		{
			mTurning = true;
		}
		
		TempEulerAngles.y += fTurnCoeff * currentTurnRate;
		
		// Yaw change since the last frame, taken before wrapping and measured against the previous
		// frame's wrapped yaw.
		mBehaviour.DeltaDirection = TempEulerAngles.y - mPreviousDeltaDirection;
		
		TempEulerAngles.y = WrapAngle(TempEulerAngles.y);
		
		mPreviousDeltaDirection = TempEulerAngles.y;
		
		return TempEulerAngles;
	}
	
	private Vector3 CalculateMoveDirection(Vector3 TempEulerAngles)
	{
		Quaternion TempQuaternion = Quaternion.Euler (TempEulerAngles);
		
		Vector3 TempMoveDirection = Vector3.zero;
		
		TempMoveDirection = Vector3.forward;
		TempMoveDirection = TempQuaternion * TempMoveDirection;
		// deltaTime is making sure that is moves same relative to time and not
		// the frameRate
		
		float fCurSpeed = mCurrentSpeed;
		// When GetSpeed reports zero but the dinosaur still has speed, a minimal 0.1 keeps it
		// creeping instead of freezing.
		if (GetSpeed() == 0.0f && mCurrentSpeed > 0.0f)
		{
			fCurSpeed = 0.1f;
		}
		
		TempMoveDirection.z = TempMoveDirection.z * (Time.deltaTime * fCurSpeed);
		TempMoveDirection.x = TempMoveDirection.x * (Time.deltaTime * fCurSpeed);
		
		return TempMoveDirection;
	}
	
	float CalculateSpeedScale()
	{
		
		if (GetSpeed () == 0.0f)
		{
			mSpeedScale = Mathf.Lerp(mSpeedScale, 1.0f, 0.5f);
			DebugUtils.LogMessage(MessageFilter.Input, "Stopped, so SPEED SCALE: 1");
		}
		
		float fScreenPos = mTouchPosition.y;
		// The scale rises linearly with touch height up to a quarter of the screen height.
		// Example: on an 800-high screen the cap is 200, so y 100 gives 0.5 (walking) and y 150
		// gives 0.75, which is at least 0.66 and turns running on.
		float MaxHalfScreenValue = (Screen.height / 4);
		if (fScreenPos > MaxHalfScreenValue)
		{
			fScreenPos = MaxHalfScreenValue;
		}
		
		float fReturn = fScreenPos / MaxHalfScreenValue;
		
		// Too low and it gets jumpy
		float MinReturnValue = 0.001f;
		// The 0.001 floor keeps the scale positive, so touch height alone never zeroes the move
		// vector.
		if (fReturn < MinReturnValue)
		{
			fReturn = MinReturnValue;
		}
		
		float fRunFractionToStopRunning = 0.66f;
		if (fReturn >= fRunFractionToStopRunning)
		{
			mRunning = true;
		}
		else
		{
			mRunning = false;
		}
		
		return fReturn;
	}
	
	private float WrapAngle(float angle)
	{
		// Example: 370 becomes 10 and -30 becomes 330, while -370 becomes -10 because the C# %
		// operator keeps the sign.
		if (Mathf.Abs(angle) >= 360f)
		{
			angle = angle % 360F;
		}
		else if (angle < 0)
		{
			angle += 360f;
		}
		
		return angle;
	}
	
	void UpdateSpeed()
	{
		// Speed rises only while a touch is held; one step may overshoot, and the check below
		// clamps it to GetMaxSpeed.
		if (mIsAccelerating == true)
		{
			if (mCurrentSpeed < GetMaxSpeed())
				mCurrentSpeed = mCurrentSpeed + (GetAccelerationRate() * Time.deltaTime);
		}
		else
		{
			if (mCurrentSpeed > 0.0f)
				mCurrentSpeed = mCurrentSpeed - (mDecelerationRate * Time.deltaTime);
		}
		
		// Decelerating below zero calls SetStopped, which also clears the running and accelerating
		// state.
		if (mCurrentSpeed < 0.0f)
		{
			SetStopped();
		}
		else if (mCurrentSpeed > GetMaxSpeed())
		{
			mCurrentSpeed = GetMaxSpeed();
		}
	}

	void UpdateRunning()
    {
    	// Any drop to walk speed or below resets the running timer and both look-around flags.
    	if(mCurrentSpeed <= m_MaxWalkSpeed)
    	{
    		mBehaviour.IsLerpRunLookAround = false;
    		mCurrentTimeElapsed =0;
    		mBehaviour.IsRunningALot = false;
    		return;
    	}
    	else
    	{
			// Once the look-around has played, it does not play again until speed falls back to
			// walk speed.
			if(mBehaviour.IsRunningALot)
			{
				return;
			}
    		
    		if(mCurrentTimeElapsed < maxRunningTimeToDoTheRunOutAnimation)
    		{
    			mCurrentTimeElapsed+= Time.deltaTime;
    			return;
    		}
    		
    		mBehaviour.IsLerpRunLookAround = true;
    		mBehaviour.PlayLookAround();
    		mBehaviour.IsRunningALot = true;
    	} 
    }
	
	void HandleSingle(object sender, GestureEventArgs e)
	{
		// Each input handler ignores gestures unless this control system's behaviour is the
		// player's dinosaur.
		if (PlayerManager.Get().PlayerBehavior != mBehaviour)
			return;
		
		mRunTapTime = Time.time;
	}
	
	void HandleDouble(object sender, GestureEventArgs e)
	{
		if (PlayerManager.Get().PlayerBehavior != mBehaviour)
			return;

		mBehaviour.HandleDouble();
	}
	
	void HandleLongTouchStart(object sender, GestureEventArgs e)
	{
		if (PlayerManager.Get().PlayerBehavior != mBehaviour)
			return;
	}
	
	void HandleLongTouchProgress(object sender, LongTouchEventArgs e)
	{
		if (PlayerManager.Get().PlayerBehavior != mBehaviour)
			return;

		// Each progress event resumes acceleration and refreshes the steering touch position.
		mIsAccelerating = true;
		
		mTouchPosition = e.Position;
	}
	
	void HandleLongTouchEnd(object sender, LongTouchEventArgs e)
	{
		if (PlayerManager.Get().PlayerBehavior != mBehaviour)
			return;

		mIsAccelerating = false;
		mRunning = false;

		// Ignore if control lock is happening..
		if (ControlSystem.IsControlLocked)
			return;
		
		// Raw coordinate check for pickups
		MonoBehaviour closestPickUp = NurturingResourceManager.Get().GetClosestPickUp();
		
		if(closestPickUp == null)
			return;
		
		Pickup xPickup = closestPickUp.GetComponent<Pickup>();
		PickupProp xPickupProp = closestPickUp.GetComponent<PickupProp>();
		if(xPickup == null && xPickupProp == null)
			return;
		
		// Only pickups flagged MustBeTargetted, or props, start routing; any other pickup returns
		// without a change.
		if((xPickup != null && xPickup.MustBeTargetted) || (xPickupProp != null))
		{
			mNavHandler.SetControlMethod(eControlSystem.eRouteToResource);

			// SetControlMethod is expected to make the handler's current system a
			// RouteToResourceControls, which then receives the pickup.
			RouteToResourceControls xControl = (RouteToResourceControls)mNavHandler.GetControlSystem();

			if (xControl != null)
			{
				xControl.SetResource(closestPickUp);
			}
			mLastTarget = closestPickUp;
		}
	}

	float GetMaxTurnRate()
	{
		if (mRunning)
			return mTopSpeedTurnRate;
		
		return mWalkSpeedTurnRate;
	}
}
