/*
 * Control system that keeps the dinosaur standing. It reports its speed, velocity and direction
 * fields, which Register resets to zero, zero and the current facing. Its only input is a double
 * tap, which raises StopBehavior on the behaviour, and the rest of its per-frame handling is
 * inherited from PointAndClickControls through base.Update.
 */
using System;
using UnityEngine;

public class StaticControls : PointAndClickControls
{
	public Vector3 mDirection = Vector3.zero;
	public Vector3 mVelocity = Vector3.zero;
	public float mSpeed = 0.0f;

	public override void Initialise(DinoBehavior xBehaviour)
	{
        base.Initialise(xBehaviour);
		mControlSystemType = eControlSystem.eStatic;
	}


	public override void Register()
	{
		if(mRegistered)
			return;

		DebugUtils.LogMessage(MessageFilter.Input, mBehaviour.name + " Registering RouteToResource");

		// Tap
		InputManager.Get().Tap.Double += HandleDouble;

		mRegistered = true;

		// Start with a forward direction
		mDirection = mBehaviour.GetForwardVector();
		mVelocity = Vector3.zero;
		mSpeed = 0.0f;
	}


	public override void Unregister()
	{
		if(!mRegistered)
			return;

		DebugUtils.LogMessage(MessageFilter.Input, mBehaviour.name + " Unregistering RouteToResource");

		// Tap
		InputManager.Get().Tap.Double -= HandleDouble;

		mRegistered = false;
	}

	
	public override void Update()
	{
		// Send check to PointAndClickControls next...
		base.Update();
	}

	public override float GetSpeed()
	{
		 return mSpeed;
	}

	public override Vector3 GetVelocity()
	{
		return mVelocity;
	}

	public override Vector3 GetDirection()
	{
		return mDirection;
	}


	public override void SetDirection(Vector3 xDirection)
	{
		mDirection = xDirection;
	}


	/// <summary>
	/// Unlike RouteToResourceControls, this sets no bail-out flag; it only raises StopBehavior.
	/// </summary>
	public void HandleDouble(object sender, GestureEventArgs e)
	{
		DebugUtils.Log("Trigger break out here");
		mBehaviour.StopBehavior = true;
	}
}
