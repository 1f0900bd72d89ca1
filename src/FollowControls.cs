using System;
using System.Linq;
using UnityEngine;

public class FollowControls : PointAndClickControls
{
    // modes for driver along path, target + normalized dir (may be up to 1.0 + ray from slipstream if we reenable) 

    #region Constants
    #endregion

    #region Public Variables
    public Vector3 mDirection;
    #endregion

    #region Private
    private Vector3 mDestination;
    float mCurrentWanderTime;
    float mDirectionChangeInterval;
    float mHeading;
    Vector3 mTargetRotation;
    Vector3 mPreviousFollowFriendPosition;
    float mMinDistanceToFollow = 3.0f;    
    #endregion

    #region Public functions

    public override void Initialise(DinoBehavior xBehaviour)
    {
        base.Initialise(xBehaviour);
        mControlSystemType = eControlSystem.eFollowPlayer;

        mHeading = UnityEngine.Random.Range(0, 360);
        mBehaviour.transform.eulerAngles = new Vector3(0, mHeading, 0);
        mDirection = mBehaviour.GetForwardVector();
    }

    public override void SetDirection(Vector3 xDirection)
    {
        mDirection = xDirection;
        mLastDirection = mDirection;
    }

    public override void Register()
    {
        if (true == mRegistered)
            return;

        DebugUtils.LogMessage(MessageFilter.Input, mBehaviour.name + " Registering AIRaceDriver");

        mRegistered = true;
    }

    public override void Unregister()
    {
        mRegistered = false;  
    }

    /// <summary>
    /// Inside 3 units of Target the navigation is reset every frame and resumes once the target
    /// moves away.
    /// </summary>
    public override void Update()
    {
        if (Vector3.Distance(Target, mBehaviour.transform.position) <= mMinDistanceToFollow)
        {
            // stop for now
            mNavHandler.ResetNavigation();
            // keep updating though so we get the player location in realtime
            return;
        }

        // we want to get our dest to the closest point on navmesh, so we arrive as close as possible, but avoid bumping into player
        NavMeshHit navHit;
        // The target is snapped to the navmesh within 100 units so a target that is off the mesh
        // can still be reached; when no sample is found the route is left unchanged.
        if(!NavMesh.SamplePosition(Target, out navHit, 100.0f, NavigationManager.Get.NavMeshWalkableMask))
        {
            DebugUtils.LogError("There must be a terrain sample hit");
            return;
        }

        // The walkable mask and run speed are reapplied every frame, before each re-route.
        mNavHandler.GetNavMeshAgent().walkableMask = NavigationManager.Get.NavMeshWalkableMask;
        mNavHandler.GetNavMeshAgent().speed = m_MaxRunSpeed;

        // The route is requested again every frame, so it keeps following a moving target.
        mNavHandler.GetPlayerNav().NavigateToDestination(navHit.position, OnRoutingComplete);
    }

    public override float GetMaxSpeed()
    {
            SetMaxSpeed(m_MaxRunSpeed);
        return base.GetMaxSpeed();
    }

    public void OnRoutingComplete()
    {
    }
    #endregion
    #region Private functions
    #endregion
    #region Variables
    #endregion


    #region properties
    #endregion


}
