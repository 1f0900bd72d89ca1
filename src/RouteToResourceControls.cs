/*
 * Control system that routes the dinosaur across the nav mesh to a chosen pickup. SetResource
 * stores the target's collider and nurture ID, the next Update calls ProcessMove to start
 * navigation, and OnRoutingComplete passes the stored collider to the behaviour as its trigger. A
 * failed route or a double tap sets mBailingOut, after which the player's dinosaur is switched to
 * the TapHoldAndRun preset.
 */
using UnityEngine;

public class RouteToResourceControls : PointAndClickControls
{
	public Vector3 mDirection;

	string mNurtureID = string.Empty;
	bool mArrivedAtPickup = false;
	
	Collider mResourceCollider;


	public override void Initialise(DinoBehavior xBehaviour)
	{
        base.Initialise(xBehaviour);
		mControlSystemType = eControlSystem.eRouteToResource;
	}


	public override void Register()
	{
		if(mRegistered)
			return;

		DebugUtils.LogMessage(MessageFilter.Input, mBehaviour.name + " Registering RouteToResource");
		InputManager.Get().Tap.Double += HandleDouble;

		mRegistered = true;

		mDirection = mBehaviour.GetForwardVector();
	}


	public override void Unregister()
	{
		if(!mRegistered)
			return;

		DebugUtils.LogMessage(MessageFilter.Input, mBehaviour.name + " Unregistering RouteToResource");
		InputManager.Get().Tap.Double -= HandleDouble;

		mRegistered = false;
	}


	public void SetResource(MonoBehaviour mRouteTo)
	{
		DebugUtils.Log("mRouteTo.name" +mRouteTo.name);
		mNurtureID = string.Empty;
		// Matches the exact runtime type name, so a subclass of Pickup would not take this branch.
		if (mRouteTo.GetType().ToString() == "Pickup")
		{
			Pickup xPickup = (Pickup)mRouteTo;
			
			if(xPickup != null)
			{
				mNurtureID = xPickup.NurturingPickUpID;
				
				FoodPickUpHandler xHandler = xPickup.GetComponent<FoodPickUpHandler>();
				if (xHandler != null)
				{
					mBehaviour.mFoodPickUpHandler = xHandler;
				}
			}
		}
		
		// The first collider found on the target or its children is taken; Update consumes it on
		// its next call.
		mResourceCollider = mRouteTo.GetComponentInChildren<Collider>();
	}

	
	public override float GetMaxSpeed()
	{
		SetMaxSpeed(m_MaxWalkSpeed);
		return base.GetMaxSpeed();
	}

	
	public override void Update()
	{
		base.Update();

		// mResourceCollider acts as a one-shot request: it is cleared after a single ProcessMove
		// attempt, whether or not routing started.
		if(mResourceCollider != null)
		{
			if(ProcessMove(m_MaxRunSpeed) == true)
			{
				mTriggeringCollider = mResourceCollider;
			}
			else
			{
				DebugUtils.Log("Bailing out!!!");
				mBailingOut = true;
			}	

			mResourceCollider = null;
		}

		if(mBailingOut)
		{
			mBailingOut = false;

			// Only the player's own dinosaur switches preset, keeping its current inverted
			// setting; other dinosaurs just clear the flag.
			if (PlayerManager.Get().PlayerBehavior == mBehaviour)
			{
				mNavHandler.SetControlPreset(eControlSystem_Preset.TapHoldAndRun, mNavHandler.mCurrentControlSystemPresetInverted);
			}
		}
	}


	public bool ProcessMove(float fSpeed)
	{
		// Nurturing actions are reset before any check, so even a failed move clears them.
		mBehaviour.ResetNurturingActions();

		if(!mBehaviour.IsValidMove())
		{
			DebugUtils.Log("Failed ProcessMove");
			return false;
		}

		if(Camera.main == null)
		{
			DebugUtils.Log("Failed ProcessMove");
			return false;
		}

		Vector3 xTargetPosition;
		// ProcessPickup supplies a default target, which is replaced below when the collider's
		// parent has a Pickup or PickupProp.
		if(!mBehaviour.ProcessPickup(mResourceCollider, mNurtureID, mResourceCollider.transform.position, out xTargetPosition))
		{
			DebugUtils.Log("Failed ProcessMove");
			return false;
		}

		// Grab Pickup and use approach offset
		Pickup xPickupParentComponent = (mResourceCollider.transform.parent).GetComponent<Pickup>();
		Vector3 xFinalPosition = Vector3.zero;
		if (xPickupParentComponent == null)
		{
			// Try to see if pickup has a prop component
			PickupProp xPickupProp = (mResourceCollider.transform.parent).GetComponent<PickupProp>();
			if (xPickupProp != null)
			{
				// Get the destination to stop from player's point of view
				xTargetPosition = mBehaviour.GenerateTargetPostion(mResourceCollider.transform, xPickupProp.PickupSequenceRange);
				xFinalPosition = mResourceCollider.transform.parent.transform.position;
			}
		}
		else
		{
			// Get the destination to stop from player's point of view
			xTargetPosition = mBehaviour.GenerateTargetPostion(mResourceCollider.transform, xPickupParentComponent.AproachOffset);
			xFinalPosition = xPickupParentComponent.transform.position;
		}
		
		DebugUtils.Log("fSpeed" + fSpeed);
		mNavHandler.GetNavMeshAgent().speed = fSpeed;

		mNavHandler.GetPlayerNav().NavigateToDestination(xTargetPosition, OnRoutingComplete);
		mDirection = xTargetPosition - mBehaviour.transform.position;
		
		float fDistanceToTarget = Vector3.Distance(mBehaviour.transform.position, xFinalPosition);
		float fDistanceFromAproachToEnd = Vector3.Distance(xFinalPosition, xTargetPosition);
		// Example: a dinosaur 2 units from the pickup, with the approach point 3 units out, gives
		// 2 < 3, so mDirection is reversed.
		if (fDistanceToTarget < fDistanceFromAproachToEnd)
		{
			mDirection *= -1.0f;	
		}
		
		DebugUtils.Log("Success ProcessMove");

        return true;
	}

	
	public override Vector3 GetDirection()
	{
		return mDirection;
	}


	public override void SetDirection(Vector3 xDirection)
	{
		mDirection = xDirection;
	}


	public void OnRoutingComplete()
	{
		if(mTriggeringCollider != null)
		{
			mBehaviour.SetSelectedPickUpObject(mTriggeringCollider);
			mBehaviour.ProcessOnTriggerEnter(mTriggeringCollider);
		}
	}


	/// <summary>
	/// Raises StopBehavior and requests a bail-out, which the next Update turns into the preset
	/// switch for the player's dinosaur.
	/// </summary>
	public void HandleDouble(object sender, GestureEventArgs e)
	{
		DebugUtils.Log("Trigger break out here");
		mBehaviour.StopBehavior = true;
		mBailingOut = true;
	}
}
