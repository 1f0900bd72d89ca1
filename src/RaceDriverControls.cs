/*
 * Steers an AI racer by giving its navmesh agent new destinations. In a chase it re-targets a
 * chase position around the followed behaviour every frame the race is going. Otherwise it routes
 * to the driver's next target once when go first turns true, and again after each
 * OnRoutingComplete callback.
 */
using System.Linq;
using UnityEngine;

public class RaceDriverControls : PointAndClickControls
{
    // modes for driver along path, target + normalized dir (may be up to 1.0 + ray from slipstream if we reenable) 

    #region Constants
    #endregion

    #region Public Variables
    public Vector3 mDirection;
    #endregion

    #region Protected
    /// <summary>
    /// Fetched from the same object in Initialise; when it is absent, Update never sets a
    /// destination.
    /// </summary>
    protected DinoDriver mDriver;
    #endregion

    #region Private
    private Vector3 mDestination;
    private bool mReached;
    #endregion

    #region Public functions

    public override void Initialise(DinoBehavior xBehaviour)
    {
        base.Initialise(xBehaviour);
        mControlSystemType = eControlSystem.eRaceDriver;
        mDriver = mBehaviour.gameObject.GetComponent<DinoDriver>();
        mWasGo = false;
        mDirection = mBehaviour.GetForwardVector();
        mFinished = false;
        mReached = false;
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

    public override float GetMaxSpeed()
    {
            // Racers always use walk speed as their cap.
            SetMaxSpeed(m_MaxWalkSpeed);
        return base.GetMaxSpeed();
    }

    /// <summary>
    /// Whether the race was going on the previous frame, so a non-chase race starts routing only on
    /// the frame go first becomes true.
    /// </summary>
    bool mWasGo;
    public bool mFinished;
    public RaceManager mRaceManager;
    public DinoBehavior mFolllowBehaviour;
    public override void Update()
    {
		bool doUpdate = false;
        if (mRaceManager.mEventType == EVENT_TYPE.eChase)  // Chase is always on it's toes, straight away
        {
            if(mRaceManager.IsGo())
                doUpdate = true;
        }
        else
        {
            // if not chase, go when we count down, or once we reach checkpoint
            if (!mWasGo && mRaceManager.IsGo())
            {
                doUpdate = true;
            }

            // once we reach a checkpoint, go for next ...
            if (mReached)
            {
                doUpdate = true;
            }
        }

        if (doUpdate)
        {
            if (null != mDriver && !mDriver.IsFinished())
            {
                switch (mRaceManager.mEventType)
                {
                    case EVENT_TYPE.eRace:
                        SetDestination(mDriver.GetNextTargetPosition());
                        break;
                    case EVENT_TYPE.eChase:
                        SetDestination(mDriver.GetChasePosition(mFolllowBehaviour));
                        break;

                }
            }
            mWasGo = false;
            // Cleared so the next destination is requested only after OnRoutingComplete fires
            // again.
            mReached = false;
        }

        // Overwrites the false set above, keeping go detection one frame behind.
        mWasGo = mRaceManager.IsGo();
        mDirection = mBehaviour.GetForwardVector();
    }

    public void SetFollowBehaviour(DinoBehavior xTransform)
    {
        mFolllowBehaviour = xTransform;
    }

    public void SetDestination(Vector3 mRouteTo)
    {
        mDestination = mRouteTo;
        mNavHandler.GetPlayerNav().NavigateToDestination(mDestination, OnRoutingComplete);
    }

    /// <summary>
    /// Callback passed to NavigateToDestination; it only raises a flag that the next Update acts
    /// on.
    /// </summary>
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
