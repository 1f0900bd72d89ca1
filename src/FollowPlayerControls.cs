using System;
using System.Linq;
using UnityEngine;

/// <summary>
/// Companion control that follows the player, walking or running to match the player's speed.
/// </summary>
public class FollowPlayerControls : PointAndClickControls
{
    // modes for driver along path, target + normalized dir (may be up to 1.0 + ray from slipstream if we reenable) 

    #region Constants
    #endregion

    #region Public Variables
    public Vector3 mDirection;
    #endregion

    #region Private
    private Vector3 mDestination;
    bool mReached;
    float mCurrentWanderTime;
    float mDirectionChangeInterval;
    float mHeading;
    float mMaxHeadingChange = 180.0f;
    Vector3 mTargetRotation;
    Vector3 mPreviousFollowFriendPosition;
    DinoBehavior mPlayer;
    protected readonly float mMinDistanceToFollow = 3.0f;    
    #endregion

    #region Public functions

    public override void Initialise(DinoBehavior xBehaviour)
    {
        base.Initialise(xBehaviour);
        mControlSystemType = eControlSystem.eFollowPlayer;

        mHeading = UnityEngine.Random.Range(0, 360);
        mBehaviour.transform.eulerAngles = new Vector3(0, mHeading, 0);
        mDirection = mBehaviour.GetForwardVector();
        // The player is captured once at initialisation; a later change of player isn't followed.
        mPlayer = PlayerManager.Get().PlayerBehavior;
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

    public override void Update()
    {
        Vector3 targetPos = mPlayer.gameObject.transform.position;

        // Within 3 units of the player the companion stops but keeps checking each frame.
        if (Vector3.Distance(targetPos, mBehaviour.transform.position) <= mMinDistanceToFollow)
        {
            // stop for now
            mNavHandler.ResetNavigation();
            // keep updating though so we get the player location in realtime
            return;
        }

        // we want to get our dest to the closest point on navmesh, so we arrive as close as possible, but avoid bumping into player
        NavMeshHit navHit;
        // A failed sample skips this frame quietly, and the previous route stays in place.
        if(!NavMesh.SamplePosition(targetPos, out navHit, 100.0f, NavigationManager.Get.NavMeshWalkableMask))
        {
            // Swarmy dinos may get warped away from walkable when you do a cutscene, not worried if sitting off screen
            return;
        }

        // The companion runs only while the player is faster than this companion's walk cap.
        if (mPlayer.GetSpeed() > m_MaxWalkSpeed)
        {
            mNavHandler.GetNavMeshAgent().speed = m_MaxRunSpeed;
        }
        else
        {
            mNavHandler.GetNavMeshAgent().speed = m_MaxWalkSpeed;
        }

        mNavHandler.GetPlayerNav().NavigateToDestination(navHit.position, OnRoutingComplete);
    }

    public override float GetMaxSpeed()
    {
        if (mPlayer.GetSpeed() > m_MaxWalkSpeed)
        {
            SetMaxSpeed(m_MaxRunSpeed);
        }
        else
        {
            SetMaxSpeed(m_MaxWalkSpeed);
        }
        return base.GetMaxSpeed();
    }

    public void OnRoutingComplete()
    {
        mReached = true;
    }
    #endregion
    #region Private functions
    #endregion
    #region Variables
    #endregion


    #region properties
    #endregion


}
