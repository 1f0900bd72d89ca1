/*
 * Base for controls that move the dino by handing destinations to its NavMeshAgent. Speed,
 * velocity and direction are read back from the agent's velocity rather than computed here.
 */
using System;
using System.Linq;
using UnityEngine;

[System.Serializable]

public class PointAndClickControls : ControlSystem
{
    // modes for driver along path, target + normalized dir (may be up to 1.0 + ray from slipstream if we reenable) 

    #region Constants
    #endregion

    #region Public Variables
    #endregion

    #region Protected
    protected Vector3 mLastDirection;
    protected bool mBailingOut;
    protected Collider mTriggeringCollider;
    #endregion

    #region Public functions

    public override void Initialise(DinoBehavior xBehaviour)
    {
        base.Initialise(xBehaviour);
        mControlSystemType = eControlSystem.ePointAndClick;
    }

    public override void Register()
    {
        if (true == mRegistered)
            return;

        DebugUtils.LogMessage(MessageFilter.Input, mBehaviour.name + " Registering Point and Click");


        mRegistered = true;
    }

    public override void Unregister()
    {
        if (false == mRegistered)
            return;

        DebugUtils.LogMessage(MessageFilter.Input, mBehaviour.name + " Unregistering Point and Click");

        mRegistered = false;
    }

    public override void Update()
    {
        // Keeps the last moving direction, so GetDirection still has a heading once the agent
        // stops.
        if (mNavHandler.GetNavMeshAgent().velocity.magnitude > 0.0f)
        {
            mLastDirection = mNavHandler.GetNavMeshAgent().velocity.normalized;
        }
    }

    public override float GetSpeed()
    {
        // Agent speed clamped to 0..GetMaxSpeed, so subclasses that override GetMaxSpeed also cap
        // the reported speed.
        float output = Mathf.Clamp(mNavHandler.GetNavMeshAgent().velocity.magnitude, 0.0f, GetMaxSpeed());
        return output;
    }

    public override Vector3 GetVelocity()
    {
        return mNavHandler.GetNavMeshAgent().velocity;
    }

    public override Vector3 GetDirection()
    {
        if (mNavHandler.GetNavMeshAgent().velocity.magnitude > 0.0f)
        {
            return mNavHandler.GetNavMeshAgent().velocity.normalized;
        }
        else
        {
            return mLastDirection;
        }
    }
    #endregion
    #region Private functions
    #endregion
    #region Variables
    #endregion


    #region properties
    #endregion


}
