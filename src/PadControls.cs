/*
 * Drives the player dino from a virtual pad. Each frame the pad is pressed, the touch's horizontal
 * offset from the stick turns the heading and its vertical offset sets a speed scale. The
 * resulting step goes through the NavMeshAgent, with checks that hold the agent back from navmesh
 * edges. The long-touch handlers subscribed in Register supply the touch position, and on release
 * they may hand control to route-to-resource controls for a nearby pickup. UpdateSpeed uses the
 * running flag that CalculateSpeedScale set on the previous frame.
 */
using System;
using UnityEngine;

[System.Serializable]

public class PadControls : ControlSystem
{
    #region Constants

    /// <summary>
    /// Horizontal axis limit for the slider; SetSpritePosition clamps to plus or minus this before
    /// mapping onto 0..1.
    /// </summary>
    private const float MAX_WIDTH = 0.2f;
    /// <summary>
    /// Top of the vertical speed scale before the 1.2 boost in GetStickVerticalScale, so the
    /// largest scale is 0.72 * 1.2 = 0.864.
    /// </summary>
    private const float MAX_SPEED_SCALE = 0.72f;
    /// <summary>
    /// Seconds of continuous above-walk speed before UpdateRunning plays the look-around once.
    /// </summary>
    private const float MAX_TIME_FOR_RUNNING_OUT_ANIM = 8.0f;
    /// <summary>
    /// Horizontal dead zone: an axis within plus or minus 0.027 counts as centred, giving no turn
    /// and letting a long touch become active.
    /// </summary>
    private const float CENTRE_WIDTH = 0.027f;
	private const float Y_MIN = 0.042f;
	private const float Y_MAX = 0.16625f;
	/// <summary>
	/// At full turn, forward speed is cut by 45%: mCurrentSpeed 4 with turn factor 1 gives 4 * (1 -
	/// 0.45) = 2.2 in GetTurnScaledSpeed.
	/// </summary>
	private const float TURN_FACTOR_SPEED_REDUCTION_MAX = 0.45f;

    #endregion

    #region Public Variables

    /// <summary>
    /// Degrees of yaw added per frame at full deflection; the turn is per frame and is not scaled
    /// by Time.deltaTime.
    /// </summary>
    private float mTurnRate = 10.0f;
    public float mRunTapSeperation;
    public float mRunningAccelerationRate;
    public float mAccelerationRate;
    public float mDecelerationRate;
    public float mLastTargetLockout = 1.0f;
	public float mInteractionRange = 3.5f;

    #endregion

    #region Private

    private float mRunTapTime;
    /// <summary>
    /// Vertical stick scale from CalculateSpeedScale; it multiplies the per-frame move vector and
    /// also mCurrentSpeed in GetSpeed.
    /// </summary>
    private float mSpeedScale;
    /// <summary>
    /// Accelerated speed, capped at GetMaxSpeed; SetStopped zeroes it when deceleration takes it
    /// below zero.
    /// </summary>
    private float mCurrentSpeed;
    private bool mRunning;
    private bool mTouchActive;
    /// <summary>
    /// Agent position after the last move; the difference from it gives mCurrentVelocity, and edge
    /// checks snap back to it.
    /// </summary>
    Vector3 mLastPos;
    /// <summary>
    /// Last screen position reported by the long-touch handlers, read by GetHorizAxis and
    /// GetStickVerticalScale.
    /// </summary>
    private Vector3 mTouchPosition = Vector3.zero;
    /// <summary>
    /// IsFacing accepts vectors within half this angle, 75 degrees, of an edge normal.
    /// </summary>
    private static float minSlideAngle = 150f;
    Vector3 mCurrentVelocity = Vector3.zero;
    Vector3 mCurrentDirection = Vector3.zero;
    /// <summary>
    /// Distance from an edge at which MoveToDestination steps in, and how far PreventBounce sets
    /// the agent back from it.
    /// </summary>
    float navmeshOffset = 1;
    /// <summary>
    /// Serves as the squared per-frame displacement below which an edge hit undoes the move, and as
    /// the minimum dot in IsFacing.
    /// </summary>
    readonly float minSpeedThreshold = 0.003f;
    bool mTurning;
    float mCurrentTimeElapsed;
    private float mPreviousDeltaDirection;
    private float mLastHorizAxis;
    MonoBehaviour mRouteTo = null;
    private MonoBehaviour mLastTarget = null;
    private float mTurnFactor;
    private float mTurnFactorScale;
    private Transform mGizmoCaca;
    private float mEdgeAngle = 0.0f;

    #endregion

    #region Public functions

    void Start()
    {
        DebugUtils.LogMessage("Screen size: " + Screen.width + ":" + Screen.height);
        DebugUtils.LogMessage("StickPos: " + VirtualJoystick.Get.GetPosition());
        ResetSpritePosition();
    }

    /// <summary>
    /// Locked input hides the slider and zeroes motion. Otherwise the steps run in this order: turn
    /// first, then speed, then the move direction, then this frame's speed scale, which is applied
    /// to the vector before the move.
    /// </summary>
    public override void Update()
    {
        base.Update();

        if (InputManager.Get().IsInputLocked || ControlSystem.IsControlLocked)
        {
            HideSlider();
            return;
        }

        // Reshown on every unlocked frame because HideSlider deactivates it.
        PadSlider.Get.gameObject.SetActive(true);
        if (!ControlSystem.IsControlIconPressed)
        {
            // With the pad released, speed drops to zero at once rather than decelerating.
            mCurrentSpeed = 0;
            mBehaviour.DeltaDirection = 0;
            ResetSpritePosition();
        }
        else
        {
            // we want to turn facing the direction set by tank driving
            Vector3 EulerAngles = CalculateTurnAngle();
            // set speed based on whether touched or not
            UpdateSpeed();
            Vector3 moveDirection = CalculateMoveDirection(EulerAngles);
            // Perform non physical movement by setting controller direction and magnitude
            mSpeedScale = CalculateSpeedScale();
            moveDirection *= mSpeedScale;
            MoveToDestination(moveDirection);
            UpdateRunning();
        }
    }

    public override void Unregister()
    {
        if (false == mRegistered)
            return;

        DebugUtils.LogMessage(MessageFilter.Input, mBehaviour.name + " Unregistering TankControls");

        // Removes the same five handlers Register adds; the mRegistered guard keeps a repeated
        // call from doing it twice.
        InputManager.Get().Tap.Single -= HandleSingle;
        InputManager.Get().Tap.Double -= HandleDouble;
        InputManager.Get().LongTouch.LongTouchStart -= HandleLongTouchStart;
        InputManager.Get().LongTouch.LongTouchProgress -= HandleLongTouchProgress;
        InputManager.Get().LongTouch.LongTouchEnd -= HandleLongTouchEnd;

        HideSlider();

        mRegistered = false;
    }

    public override float GetSpeed()
    {
        // Products below 1 report as 0: mCurrentSpeed 2 with scale 0.4 gives 0.8 and returns 0.
        // CalculateMoveDirection and CalculateSpeedScale test for this zero.
        float output = mCurrentSpeed*mSpeedScale; 
        if (output<1)
            return 0;
        return output;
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
    }

    public override float GetMaxSpeed()
    {

        // mRunning comes from CalculateSpeedScale, so the cap switches between run and walk speed
        // as the stick crosses the running threshold.
        if (mRunning)
        {
            SetMaxSpeed(m_MaxRunSpeed);
        }
        else
        {
            SetMaxSpeed(m_MaxWalkSpeed);
        }

        return base.GetMaxSpeed();
    }

    /// <summary>
    /// Called by UpdateSpeed when deceleration overshoots below zero; it also ends the touch and
    /// running state.
    /// </summary>
    public void SetStopped()
    {
        mCurrentSpeed = 0;
        mTouchActive = false;
        mRunning = false;
    }

    public float GetAccelerationRate()
    {
        if(mRunning)
            return mRunningAccelerationRate;
        else
            return mAccelerationRate; 
    }

    public override void Initialise(DinoBehavior xBehaviour)
    {
        base.Initialise(xBehaviour);

        mControlSystemType = eControlSystem.eTankControl;

        // Starting cap only; GetMaxSpeed resets it from mRunning on each call.
        SetMaxSpeed(m_MaxWalkSpeed);
        // Seeded so the first MoveToDestination measures displacement from the real start rather
        // than from the origin.
        mLastPos = mBehaviour.transform.position;

        mCurrentDirection = mBehaviour.GetForwardVector();
        mCurrentVelocity = Vector3.zero;
        mCurrentSpeed = 0.0f;
        mTouchActive = false;
        mBehaviour.IsRunningALot = false;
        mCurrentTimeElapsed = 0;

        mMaxRunSpeedReference = m_MaxRunSpeed;
        mMaxWalkSpeedReference = m_MaxWalkSpeed;
    }

    public override void Register()
    {
        if (true == mRegistered)
            return;

        DebugUtils.LogMessage(MessageFilter.Input, mBehaviour.name + " Registering TankControls");

        // Each handler ignores events unless this behaviour is the current player; the guard above
        // prevents double subscription, which would run each handler twice.
        InputManager.Get().Tap.Single += HandleSingle;
        InputManager.Get().Tap.Double += HandleDouble;
        InputManager.Get().LongTouch.LongTouchStart += HandleLongTouchStart;
        InputManager.Get().LongTouch.LongTouchProgress += HandleLongTouchProgress;
        InputManager.Get().LongTouch.LongTouchEnd += HandleLongTouchEnd;

        mRegistered = true;
    }

    #endregion
    
    #region Private functions

    private void HideSlider()
    {
        // Zeroes speed and turn delta as well as hiding the slider, so a locked frame leaves no
        // leftover motion.
        mCurrentSpeed = 0;
        mBehaviour.DeltaDirection = 0;
        ResetSpritePosition();
        if (null != PadSlider.Get)
            PadSlider.Get.gameObject.SetActive(false);
    }

    /// <summary>
    /// Converts the dot of two unit vectors to degrees with acos. Dot 0.5 gives 60 degrees and
    /// returns true; dot 0.2 gives about 78 degrees and returns false. A dot under the threshold
    /// fails at once.
    /// </summary>
    private bool IsFacing(Vector3 facingVector, Vector3 normalVector)
    {
        float dot = Vector3.Dot(facingVector, normalVector);
        float angle = (360.0f / (2.0f * Mathf.PI)) * Mathf.Acos(dot);
        if (dot < minSpeedThreshold)
            return false;
        if (angle >= minSlideAngle * 0.5f)
            return false;

        return true;
    }

    /// <summary>
    /// Moves the agent by the per-frame vector, then raycasts on the navmesh two offsets ahead
    /// along the actual displacement. If an edge lies within one offset, the agent is snapped back
    /// or pushed off the edge, or a glancing hit keeps the navmesh-limited move. In each of these
    /// cases it is then dropped onto the navmesh.
    /// </summary>
    private void MoveToDestination(Vector3 moveDirection)
    {
        NavMeshAgent playerAgent = mNavHandler.GetNavMeshAgent();
        // With the agent disabled nothing moves and mLastPos is not updated, so velocity and
        // direction keep their previous values.
        if (!playerAgent.enabled)
            return;
        playerAgent.Move(moveDirection);
        // World-unit displacement this frame, not a per-second velocity.
        mCurrentVelocity = playerAgent.transform.position - mLastPos;
        Vector3 hitPoint = playerAgent.transform.position + mCurrentVelocity.normalized * navmeshOffset * 2.0f;
        NavMeshHit navMeshHit;
        bool didHit = playerAgent.Raycast(hitPoint, out navMeshHit);
        bool agentIsCloseEnough = Vector3.Distance(playerAgent.transform.position, navMeshHit.position) <= navmeshOffset;
        if (didHit && agentIsCloseEnough)
        {
            // check for facing dot
            float sqrMagnitude = mCurrentVelocity.sqrMagnitude;
            // Barely moving against an edge: the move is undone entirely.
            if (sqrMagnitude <= minSpeedThreshold)
            {
                playerAgent.transform.position = mLastPos;
            }
            else
            {
                // A point one offset back along the reversed movement. If the reversed direction
                // is within 75 degrees of the edge normal, the agent is placed there.
                Vector3 navMeshHitInverse = -1 * mCurrentVelocity.normalized * navmeshOffset;
                Vector3 resultDir = navMeshHitInverse.normalized;
                if (IsFacing(resultDir, navMeshHit.normal))
                {
                    PreventBounce(navMeshHit, navMeshHitInverse);
                }
                else if (mEdgeAngle > 89.9f)
                {
                    playerAgent.transform.position = mLastPos;
                }
            }
            MoveOnTopOnTerrain(playerAgent);
        }

        // Direction follows the displacement before any correction, flattened to the ground plane;
        // zero displacement keeps the previous direction.
        if (!Mathf.Approximately(mCurrentVelocity.sqrMagnitude, 0))
        {
            mCurrentDirection = mCurrentVelocity.normalized;
            mCurrentDirection.y = 0;
        }
        // Recorded after the corrections, so next frame's displacement starts where the agent
        // actually ended.
        mLastPos = playerAgent.transform.position;
    }

    /// <summary>
    /// Snaps the agent to the nearest walkable navmesh point within 10 units, logging an error when
    /// the sample finds none.
    /// </summary>
    private void MoveOnTopOnTerrain(NavMeshAgent agent)
    {
        NavMeshHit hit;
        if (!NavMesh.SamplePosition(agent.transform.position, out hit, 10, NavigationManager.Get.NavMeshWalkableMask))
            Debug.LogError("there must be terrain underneath");
        agent.transform.position = hit.position;
    }

    private void PreventBounce(NavMeshHit navMeshHit, Vector3 navMeshHitInverse)
    {
        NavMeshAgent playerAgent = mNavHandler.GetNavMeshAgent();
        // An edge hit at (5,0,0) while moving along +x gives (4,0,0), one offset short of the
        // edge.
        Vector3 targetPos = navMeshHit.position + navMeshHitInverse;
        playerAgent.transform.position = targetPos;
    }

    private void ResetSpritePosition()
    {
        // middle on x axis
        SetSpritePosition(0.0f);
        VirtualJoystick.Get.ResetTouchPosition();
    }

    /// <summary>
    /// Maps the axis from plus or minus MAX_WIDTH onto the slider's 0..1: 0 gives 0.5, 0.1 gives
    /// 0.75, and anything at or below -0.2 gives 0.
    /// </summary>
    private void SetSpritePosition(float horizAxis)
    {
        float newPos = horizAxis;
        if (newPos > MAX_WIDTH)
            newPos = MAX_WIDTH;
        else if (newPos < -MAX_WIDTH)
            newPos = -MAX_WIDTH;

        newPos /= MAX_WIDTH;
        newPos++;
        newPos /= 2f;
        PadSlider.Get.Slider.value = newPos;
    }

    /// <summary>
    /// Outside the dead zone, the axis is multiplied by 2 / 0.19 and clamped to plus or minus 1. An
    /// axis of 0.05 gives about 0.53, or 5.3 degrees with mTurnRate 10, and any axis of about 0.095
    /// or more gives the full turn.
    /// </summary>
    private Vector3 CalculateTurnAngle()
    {
        Vector3 EulerAngles = mBehaviour.GetAlignedTransform().eulerAngles;

        float horizAxis = GetHorizAxis();
        mLastHorizAxis = horizAxis;

        if (!ControlSystem.IsControlIconPressed)
        {
            // middle on x axis
            ResetSpritePosition();
        }
        else
        {
            SetSpritePosition(horizAxis);
        }

        // Scale the horizAxis via the max deadzone we have for turn factor over max stick width
        float maxStickWidth = 0.19f;
        // The turn factor saturates at an axis of 0.19. It is taken before the dead zone, so even
        // a centred touch slows the dino slightly.
        mTurnFactor = Mathf.Abs(horizAxis / maxStickWidth);
        if (1 < mTurnFactor)
            mTurnFactor = 1;

        if (IsTouchCentredHorizontally())
        {
            horizAxis = 0.0f;
        }
        else
        {
            float scaleFactor = 1.0f / maxStickWidth;
            horizAxis *= scaleFactor;
            horizAxis *= 2;

            if (horizAxis > 1.0f)
            {
                horizAxis = 1.0f;
            }
            else if (horizAxis < -1.0f)
            {
                horizAxis = -1.0f;
            }
        }
        EulerAngles.y += horizAxis * mTurnRate;
        // Unwrapped new yaw minus last frame's wrapped yaw, so crossing 360 still yields a small
        // delta: 355 plus a 10 degree turn gives 365 - 355 = 10.
        mBehaviour.DeltaDirection = EulerAngles.y - mPreviousDeltaDirection;
        EulerAngles.y = WrapAngle(EulerAngles.y);
        mPreviousDeltaDirection = EulerAngles.y;

        return EulerAngles;
    }

    private float GetTurnScaledSpeed()
    {
        // scale speed factor by turn factor
        mTurnFactorScale = mTurnFactor * TURN_FACTOR_SPEED_REDUCTION_MAX;

        // invert
        float factor = (1.0f - mTurnFactorScale);
        float output = mCurrentSpeed * factor;

        return output;

    }

    /// <summary>
    /// Rotates world forward by the turn angles and scales its x and z by Time.deltaTime times the
    /// turn-reduced speed, giving this frame's step.
    /// </summary>
    private Vector3 CalculateMoveDirection(Vector3 TempEulerAngles)
    {
        Quaternion TempRotation = Quaternion.Euler(TempEulerAngles);

        Vector3 moveDirection = Vector3.zero;

        //force movement in the forward dir relative to aligned transform
        moveDirection = Vector3.forward;
        moveDirection = TempRotation * moveDirection;

        float scaledSpeed = GetTurnScaledSpeed();
        // While GetSpeed still rounds to 0 during acceleration, a crawl speed of 0.1 keeps the
        // dino creeping forward.
        if ((GetSpeed() == 0) && (mCurrentSpeed > 0))
            scaledSpeed = 0.1f;

        // Perform non physical movement by setting controller direction and magnitude
        moveDirection.z = moveDirection.z * (Time.deltaTime * scaledSpeed);
        moveDirection.x = moveDirection.x * (Time.deltaTime * scaledSpeed);


        return moveDirection;

    }

    /// <summary>
    /// Touch height relative to the stick, in stick heights, is clamped at 1, mapped from 0..1 onto
    /// 0.5..1, boosted by 1.2 and multiplied by 0.72. A touch at the stick centre gives 0.432 and
    /// the top gives 0.864. There is no lower clamp, so a touch far below goes negative and
    /// CalculateSpeedScale lifts it to its floor.
    /// </summary>
    private float GetStickVerticalScale()
    {
        float speedScale = MAX_SPEED_SCALE;

        // get actual Stick position
        float touchVert = mTouchPosition.y - (Screen.height / 2);
        float relVert = touchVert - VirtualJoystick.Get.GetPosition().y;

        // convert to screen scale to physical
        float stickHeight = VirtualJoystick.Get.Size.y;
        stickHeight /= VirtualJoystick.Get.GetRatio();


        float vertAxis = relVert / stickHeight;
        if (vertAxis > 1.0f)
            vertAxis = 1.0f;

        vertAxis /= 2;
        vertAxis += 0.5f;

        vertAxis *= 1.2f;

        speedScale *= vertAxis;
        return speedScale;
    }

    /// <summary>
    /// Floors the scale at 0.001 and sets mRunning from 0.66 upward, which needs a touch about 0.53
    /// stick heights above centre.
    /// </summary>
    private float CalculateSpeedScale()
    {

        if (GetSpeed() == 0)
        {
            mSpeedScale = Mathf.Lerp(mSpeedScale, 1.0f, 0.5f);
        }

        float speedScale = 0;
        if (true == ControlSystem.IsControlIconPressed)
            speedScale = GetStickVerticalScale();

        float minChangeThrottle = 0.001f;
        if (speedScale < minChangeThrottle)  // Do this to prevent spazzing out
        {
            speedScale = minChangeThrottle;
        }



        float runningAtTopSpeed = 0.66f;
        if (speedScale >= runningAtTopSpeed)
        {
            mRunning = true;
        }
        else
        {
            mRunning = false;
        }

        return speedScale;
    }

    /// <summary>
    /// Brings an angle into 0..360: 365 becomes 5 and -10 becomes 350.
    /// </summary>
    private float WrapAngle(float angle)
    {
        if (Mathf.Abs(angle) >= 360.0f)
        {
            angle %= 360.0f;
        }

        else if (angle < 0)
        {
            angle += 360.0f;
        }

        return angle;
    }

    /// <summary>
    /// Accelerates at the walk or run rate while pressed and decelerates otherwise. Going below
    /// zero stops everything through SetStopped, and going above the cap is cut back to it.
    /// </summary>
    private void UpdateSpeed()
    {
        if (ControlSystem.IsControlIconPressed)
        {
            if (mCurrentSpeed < GetMaxSpeed())
            {
                mCurrentSpeed += GetAccelerationRate() * Time.deltaTime;
            }
        }
        else
        {
            if (mCurrentSpeed > 0)
            {
                mCurrentSpeed -= mDecelerationRate * Time.deltaTime;
            }
        }
        if (mCurrentSpeed < 0)
        {
            SetStopped();
        }
        else if (mCurrentSpeed > GetMaxSpeed())
        {
            mCurrentSpeed = GetMaxSpeed();
        }
    }

    /// <summary>
    /// Counts time spent above walk speed. After 8 seconds it plays the look-around once and sets
    /// IsRunningALot, which blocks repeats until speed falls back to walk speed and everything
    /// resets.
    /// </summary>
    private void UpdateRunning()
    {
        if (mCurrentSpeed <= m_MaxWalkSpeed)
        {
            mBehaviour.IsLerpRunLookAround = false;
            mCurrentTimeElapsed = 0.0f;
            mBehaviour.IsRunningALot = false;
            return;

        }
        if (mBehaviour.IsRunningALot)
            return;

        if (mCurrentTimeElapsed < MAX_TIME_FOR_RUNNING_OUT_ANIM)
        {
            mCurrentTimeElapsed += Time.deltaTime;
            return;
        }
        else
        {
            mBehaviour.IsLerpRunLookAround = true;
            mBehaviour.PlayLookAround();
            mBehaviour.IsRunningALot = true;
        }

    }

    /// <summary>
    /// Records the tap time only; a single tap does not move the dino.
    /// </summary>
    private void HandleSingle(object sender, GestureEventArgs e)
    {
        if (PlayerManager.Get().PlayerBehavior != mBehaviour)
            return;

        mRunTapTime = Time.time;
    }

    private void HandleDouble(object sender, GestureEventArgs e)
    {
        if (PlayerManager.Get().PlayerBehavior != mBehaviour)
            return;

        mBehaviour.HandleDouble();
    }

    private void HandleLongTouchStart(object sender, GestureEventArgs e)
    {
        if (PlayerManager.Get().PlayerBehavior != mBehaviour)
            return;

        SetTouchPosition(e.Position);
    }

    private void HandleLongTouchProgress(object sender, LongTouchEventArgs e)
    {
        if (PlayerManager.Get().PlayerBehavior != mBehaviour)
            return;

        // Get in once we get some direction...
        if (IsTouchCentred())
        {
            // The test reads the previous touch position, since the new one is stored only below.
            mTouchActive = true;
        }

        SetTouchPosition(e.Position);
    }

    private void HandleLongTouchEnd(object sender, LongTouchEventArgs e)
    {
        // Runs on every long-touch end, before the player check.
        ResetSpritePosition();

        if (PlayerManager.Get().PlayerBehavior != mBehaviour)
            return;

        mTouchActive = false;
        mRunning = false;

        if (ControlSystem.IsControlLocked)
            return;

        // When lift your finger off the pad, we do this action... targetting someting if you can
        MonoBehaviour hitBehaviour = NurturingResourceManager.Get().GetClosestPickUp();
        if (hitBehaviour == null)
            return;

        // temp hack for food pickups...
        Pickup pickup = hitBehaviour.GetComponent<Pickup>();
        PickupProp propPickup = hitBehaviour.GetComponent<PickupProp>();

        if (pickup == null && propPickup == null)
            return;

        // A pickup that must be targeted, or any prop pickup, switches the nav handler to
        // route-to-resource control and hands it the target.
        if ( (pickup != null && pickup.MustBeTargetted) || propPickup != null)
        {
            mNavHandler.SetControlMethod(eControlSystem.eRouteToResource);
            RouteToResourceControls pointAndClick = (RouteToResourceControls)mNavHandler.GetControlSystem();
            if (pointAndClick != null)
                pointAndClick.SetResource(hitBehaviour);
            mLastTarget = hitBehaviour;
        }
    }

    #endregion
    
    /// <summary>
    /// A quarter of the screen height, using integer division.
    /// </summary>
    private float YMax()
    {
        // have to have it at least 1/4 width
        return Screen.height / 4;
    }

    private bool IsTouchWithinPad()
    {
        float horizAxis = GetHorizAxis();
        return true;
    }

    /// <summary>
    /// Touch x relative to the stick, measured in half screen widths, with the stick position taken
    /// as an offset from screen centre. Width 1000, touch at 600 and stick at 20 give (600 - 500 -
    /// 20) / 500 = 0.16.
    /// </summary>
    private float GetHorizAxis()
    {
        Vector2 v2StickPosition = VirtualJoystick.Get.GetPosition();
        float output = 0.0f;

        // get pos rel to stick pos
        float clampedPosX = mTouchPosition.x;
        clampedPosX -= (Screen.width / 2);
        clampedPosX -= v2StickPosition.x;
        clampedPosX /= (Screen.width / 2);

        output = clampedPosX;

        return output;
    }

    /// <summary>
    /// True when the axis lies within the dead zone; the same test as IsTouchCentredHorizontally.
    /// </summary>
    private bool IsTouchCentred()
    {
        float horizAxis = GetHorizAxis();

        if (horizAxis > CENTRE_WIDTH)
            return false;

        if (horizAxis < -CENTRE_WIDTH)
            return false;

        return true;
    }

    private void SetTouchPosition(Vector3 newPos)
    {
        mTouchPosition = newPos;
        VirtualJoystick.Get.SetTouchPosition(newPos);
    }

    private bool IsTouchCentredHorizontally()
    {
        float horizAxis = GetHorizAxis();

        if (horizAxis > CENTRE_WIDTH)
            return false;

        if (horizAxis < -CENTRE_WIDTH)
            return false;

        return true;
    }
    #region Variables
    #endregion


    #region properties
    #endregion


}
