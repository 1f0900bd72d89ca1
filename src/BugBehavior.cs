/*
 * Controls an insect that wanders, flees from the player, befriends the player after being chased
 * enough times, follows them, and walks to a paddock centre. The state classes decide the
 * transitions and call the Enter, Update and Exit methods here through a StateMachine created in
 * Start. All movement goes through NavMeshAgent.Move, while this script sets the rotation.
 * mCurrentTimeSpent, mCurrentSpeed and mPreviousSpeed are shared across states, so the Enter
 * methods reset what their state relies on. The global state pushes mCurrentSpeed to the animator
 * every frame.
 */
using UnityEngine;
using System.Collections.Generic;
using System.Collections;

public class BugBehavior : CalletorBehaviour
{
    public PaddockHandler Paddock;
    // The paddock the bug waits at, kept when it strays out of it (Paddock is then null).
    PaddockHandler mWaitingPaddock;

    StateMachine mStateMachine;
    NavMeshAgent mNavMeshAgent;

    SkinnedMeshRenderer mMeshRenderer;
    ParticleEmitter mDustEmitter;
    Animator mAnimator;
    DinoBehavior mDinoBehavior;

    readonly float mSpeed = 0.3f;
    readonly float mFleeSpeed = 6f;
    readonly float mFleeDistance = 2f;
    readonly float mSafeDistance = 6f;
    /// <summary>
    /// EnterFlee checks this threshold before incrementing the count, so friendship begins on the
    /// third flee.
    /// </summary>
    readonly int mNumberOfTimesThePlayerNeedToAnoyTheBugToGetInLove = 2;
    readonly int mFadeOutSoundTimer = 2;
    readonly float mFollowDistance = 2f;
    readonly float mTimeTheBugSings = 4f;
    readonly float mDangerZoneDistance = 1f;

        

    /// <summary>
    /// Shared timer: it measures singing time in Follow and time until the next heading change in
    /// Wander.
    /// </summary>
    float mCurrentTimeSpent;
    float mCurrentSpeed;
    float mPreviousSpeed;
    
    /// <summary>
    /// Seconds until the next heading pick; it starts at 1 and NewHeadingRoutine rerolls it to
    /// between 1 and 2 s.
    /// </summary>
    float mDirectionChangeInterval;
    readonly float mMaxHeadingChange = 180f;
    float mHeading;
    Vector3 mTargetRotation;

    int mTimesTheBugWasAnnoyedByThePlayer;
    bool mStopSinging;
    bool mIsPlayerMyFriend;
    AudioSource aSource;

    /// <summary>
    /// Set on entering HeadToPaddock and cleared on entering Flee. While it is set and the bug
    /// counts as out of its paddock, Wander sends the bug back to the paddock.
    /// </summary>
    public bool IsBugWaitingPlayer {get; set;}
    /// <summary>
    /// Cleared in EnterHeadToPaddock; Follow switches to HeadToPaddock only while this is true.
    /// </summary>
    public bool BugJustGetIntoThePaddock { get; set; }

    public StateMachine StateMachine
    { get { return mStateMachine; } }

    //---------------------------------------------------------------
    // BugBehavior Unity Framework Methods
    //---------------------------------------------------------------

    protected override void Awake()
    {
        base.Awake();
        mMeshRenderer = gameObject.GetComponentInChildren<SkinnedMeshRenderer>();
        mDustEmitter = gameObject.GetComponentInChildren<ParticleEmitter>();
        mAnimator = gameObject.GetComponentInChildren<Animator>();

        mIsPlayerMyFriend = false;
        mStopSinging = false;
        mTimesTheBugWasAnnoyedByThePlayer = 0;
        mCurrentTimeSpent = 0f;
        mCurrentSpeed = 0f;
        mDirectionChangeInterval = 1f;
        IsBugWaitingPlayer = false;

        mNavMeshAgent = GetComponent<NavMeshAgent>();
        mNavMeshAgent.walkableMask = NavigationManager.Get.NavMeshWalkableMask;

        mNavMeshAgent.enabled = false;
        mNavMeshAgent.enabled = true;
    }

    void Start()
    {
        mStateMachine = new StateMachine();
        // Wander is the starting state, and BugGlobalState runs alongside whichever state is
        // current. The states use components cached in Awake, which runs before Start.
        mStateMachine.InitialiseFSM(this, BugWanderState.Get, BugGlobalState.Get, null);
        StateMachineManager.Get.AddFSM(mStateMachine);

        mCurrentSpeed = mSpeed;

        aSource = GetComponent<AudioSource>();
        aSource.enabled = true;
    }

    //---------------------------------------------------------------
    // BugState Common Methods
    //---------------------------------------------------------------

    public bool IsBugOutOfThePaddock()
    {
        // The bug counts as inside only when Paddock is set, a dino is being followed and the
        // paddock's DinosaurType matches that dino's. mDinoBehavior is assigned only in
        // EnterFollow, so before the bug has followed anyone this always returns true.
        if (Paddock == null)
            return true;

        if (mDinoBehavior == null)
            return true;

        if (Paddock.ID.DinosaurType != mDinoBehavior.DinosaurType)
            return true;
        
        return false;
    }

    public DinoBehavior GetFollowingDino()
    {
        return mDinoBehavior;
    }

    //---------------------------------------------------------------
    // StateEnter/this/StateExit Methods - Global
    //--------------------------------------------------------------- 

    public void UpdateGlobal()
    {
        // Runs every frame from BugGlobalState, so the animation speed follows whatever
        // mCurrentSpeed the active state last set.
        mAnimator.SetFloat(Animator.StringToHash("Speed"), mCurrentSpeed);
    }

    //---------------------------------------------------------------
    // StateEnter/this/StateExit Methods - Follow
    //---------------------------------------------------------------

    public void EnterFollow()
    {
        DebugUtils.LogMessage(MessageFilter.AI, "EnterFollow");
        mCurrentTimeSpent = 0f;

        MasterAudio.PlaySound3DFollowTransform("BugLoop", transform);

        // Captured once here; UpdateFollow and IsBugOutOfThePaddock read this reference
        // afterwards.
        mDinoBehavior = PlayerManager.Get().PlayerBehavior;

        // Record the screen shot
        List<Transform> lEmptyList = new List<Transform>();
        StorybookEntryMetaData lStorybookEntryMetaData = new StorybookEntryMetaData();
        string lStorybookCaption = "Made an insect friend";
        
        lStorybookEntryMetaData.StorybookEvent = eStorybookEvent.eInteract;
        lStorybookEntryMetaData.StorybookItem = eInteractionType.eBugs;

        TutorialUIManager.Get().TriggerTutorialEvent(TutorialUIManager.Events.BugFollows);
        StorybookManager.Get.TakeScreenShot(lStorybookCaption, 0.0f, lEmptyList, lStorybookEntryMetaData, true, false);
        AchievementManager.Get.IncrementInteractionAchievement("eBug", 1);
        AchievementManager.Get.IncrementPickupAchievement(this.name, 1);
    }
    
    public void UpdateFollow()
    {
        Vector3 lPlayerPosition = PlayerManager.Player.transform.position;
        Vector3 lPosition = lPlayerPosition - transform.position;
        Quaternion lRotation = Quaternion.LookRotation(lPosition);

        float lSpeed = mDinoBehavior.GetSpeed();
        mCurrentSpeed = lSpeed;

        // The player's speed is used directly as the Slerp factor, which Unity clamps to 0 to 1.
        // At speed 1 or more the bug faces the player at once; when the player is at rest it does
        // not turn.
        transform.rotation = Quaternion.Slerp(transform.rotation, lRotation, lSpeed);
        // Moves toward the player at the player's own speed, so the gap stays roughly steady while
        // both move.
        mNavMeshAgent.Move(lPosition.normalized * lSpeed * Time.deltaTime);

        //Once the player stop, stop the singing
        if (mCurrentSpeed == 0f && mPreviousSpeed > 0f)
        {
            // The player just stopped: the song fades over 0.5 s, and the timer and mStopSinging
            // are cleared so singing can start again.
            mCurrentTimeSpent = 0f;
            mStopSinging = false;
            MasterAudio.FadeOutAllOfSound("BugLoop", 0.5f);
        }

        //If the player is moving, check if needs to start singing
        else if (mCurrentSpeed > 0f && mPreviousSpeed == 0f)
        {
            // The player just started moving: singing restarts with a fresh 4 s window.
            mCurrentTimeSpent = 0f;
            mStopSinging = false;
            MasterAudio.PlaySound3DFollowTransform("BugLoop", transform);
        }

        //calculate previous speed before enter next if
        mPreviousSpeed = mCurrentSpeed;

        //if the flag mStopSinging is true it means the bug had already made the sound
        if (mStopSinging == true)
            return;

        // After mTimeTheBugSings (4 s) of movement the loop fades over 2 s, and mStopSinging stops
        // further counting until the player next starts or stops.
        if (mCurrentTimeSpent > mTimeTheBugSings)
        {
            mCurrentTimeSpent = 0f;
            mStopSinging = true;
            MasterAudio.FadeOutAllOfSound("BugLoop", mFadeOutSoundTimer);
            return;
        }

        mCurrentTimeSpent += Time.deltaTime;
    }

    public void ExitFollow()
    {
        mStopSinging = false;
        DebugUtils.LogMessage(MessageFilter.AI, "ExitFollow");
    }

    //---------------------------------------------------------------
    // StateEnter/this/StateExit Methods - Hide
    //---------------------------------------------------------------

    public void EnterHide()
    {
        mMeshRenderer.enabled = false;

        StartCoroutine("Hide");
        DebugUtils.LogMessage(MessageFilter.AI, "EnterHide");

        MasterAudio.StopAllOfSound("BugLoop");

        mCurrentSpeed = 0f;
    }

    public void UpdateHide()
    {
        
    }

    public void ExitHide()
    {
        mMeshRenderer.enabled = true;
        StartCoroutine("Hide");
        DebugUtils.LogMessage(MessageFilter.AI, "ExitHide");
    }

    //---------------------------------------------------------------
    // StateEnter/this/StateExit Methods - Flee
    //---------------------------------------------------------------

    public void EnterFlee()
    {
        DebugUtils.LogMessage(MessageFilter.AI, "EnterFlee");
        MasterAudio.PlaySound3DFollowTransform("BugSqueak", transform);
        MasterAudio.PlaySound3DFollowTransform("BugLoop", transform);

        // Uses the count from before this flee: counts 0 and 1 leave the flag false, and the third
        // flee, with a count of 2, makes the player a friend.
        if (mTimesTheBugWasAnnoyedByThePlayer >= mNumberOfTimesThePlayerNeedToAnoyTheBugToGetInLove)
            mIsPlayerMyFriend = true;

        // Fleeing stops the bug waiting at the paddock, so Wander won't send it back there until
        // EnterHeadToPaddock sets the flag again.
        IsBugWaitingPlayer = false;
        mTimesTheBugWasAnnoyedByThePlayer++;
        mCurrentSpeed = mFleeSpeed;

        // Record the screen shot
        List<Transform> lEmptyList = new List<Transform>();
        StorybookEntryMetaData lStorybookEntryMetaData = new StorybookEntryMetaData();
        string lStorybookCaption = "Chased an insect";
        
        lStorybookEntryMetaData.StorybookEvent = eStorybookEvent.eInteract;
        lStorybookEntryMetaData.StorybookItem = eInteractionType.eBugs;
        

        StorybookManager.Get.TakeScreenShot(lStorybookCaption, 0.0f, lEmptyList, lStorybookEntryMetaData, true, false);
    }

    public void UpdateFlee()
    {
        // Vector from the player to the bug, so the bug turns and moves away at mFleeSpeed (6
        // units per second).
        Vector3 lToThePlayer = transform.position - PlayerManager.Player.transform.position;
        Quaternion lRotation = Quaternion.LookRotation(lToThePlayer);

        transform.rotation = Quaternion.Slerp(transform.rotation, lRotation, Time.deltaTime * mFleeSpeed);
        mNavMeshAgent.Move(lToThePlayer.normalized * Time.deltaTime * mFleeSpeed);
    }

    public void ExitFlee()
    {
        DebugUtils.LogMessage(MessageFilter.AI, "ExitFlee");
    }

    //---------------------------------------------------------------
    // StateEnter/this/StateExit Methods - HeadToPaddock
    //---------------------------------------------------------------

    public void EnterHeadToPaddock()
    {
        IsBugWaitingPlayer = true;
        BugJustGetIntoThePaddock = false;
        // mWaitingPaddock is updated only while the bug is inside a matching paddock; otherwise it
        // keeps the last such paddock.
        if (IsBugOutOfThePaddock() == false)
            mWaitingPaddock = Paddock;
    }

    public void UpdateHeadToPaddock()
    {
        // Heads for the centre of mWaitingPaddock at flee speed until
        // DidBugReachCenterOfThePaddock reports the bug within 5 units.
        Vector3 lToThePaddock = mWaitingPaddock.transform.position - transform.position;
        Quaternion lRotation = Quaternion.LookRotation(lToThePaddock);

        transform.rotation = Quaternion.Slerp(transform.rotation, lRotation, Time.deltaTime * mFleeSpeed);
        mNavMeshAgent.Move(lToThePaddock.normalized * Time.deltaTime * mFleeSpeed);
    }

    public void ExitHeadToPaddock()
    {
    }

    //---------------------------------------------------------------
    // StateEnter/this/StateExit Methods - Wander
    //---------------------------------------------------------------

    public void EnterWandering()
    {
        DebugUtils.LogMessage(MessageFilter.AI, "EnterWandering");

        // The integer overload of Random.Range is used, so the starting heading is a whole degree
        // from 0 to 359.
        mHeading = Random.Range(0, 360);
        transform.eulerAngles = new Vector3(0.0f, mHeading, 0.0f);

        // Stops the agent from overwriting the eulerAngles that UpdateWandering sets;
        // ExitWandering turns it back on.
        mNavMeshAgent.updateRotation = false;

        mCurrentSpeed = mSpeed;

        // Make sure the scream is config in the Master Audio prefab
        MasterAudio.StopAllOfSound("BugLoop");
        // The attached AudioSource plays while the bug wanders, with its pitch varied by up to 2%
        // each time the state is entered.
        audio.Play();
        audio.pitch = Random.Range(0.98f, 1.02f);

    }

    public void UpdateWandering()
    {
        mCurrentTimeSpent += Time.deltaTime;
        // On the frame a new heading is picked the bug does not move. On other frames it turns
        // toward mTargetRotation and moves forward at mSpeed (0.3 units per second).
        if (mCurrentTimeSpent >= mDirectionChangeInterval)
        {   
            NewHeadingRoutine();
            mCurrentTimeSpent = 0f;
        }
        else
        {
            // The Slerp factor is deltaTime times the current interval, so longer intervals make
            // the bug turn slightly faster.
            transform.eulerAngles = Vector3.Slerp(transform.eulerAngles, mTargetRotation, Time.deltaTime * mDirectionChangeInterval);

            Vector3 lCurrentDirection = transform.TransformDirection(Vector3.forward);
            mNavMeshAgent.Move(lCurrentDirection.normalized * Time.deltaTime * mSpeed);
        }
    }

    public void ExitWandering()
    {
        DebugUtils.LogMessage(MessageFilter.AI, "ExitWandering");
        mNavMeshAgent.updateRotation = true;
        audio.Stop();
    }

    //---------------------------------------------------------------
    // Trigger Methods
    //---------------------------------------------------------------

    private void OnTriggerEnter(Collider other)
    {
        if (other.gameObject.name != "PaddockTrigger")
            return;
    }

    private void OnTriggerExit(Collider other)
    {
        if (other.gameObject.name != "PaddockTrigger")
            return;
    }

    //---------------------------------------------------------------
    // Utility Methods - Wander
    //---------------------------------------------------------------

    void NewHeadingRoutine()
    {
        // The next heading is picked after 1 to 2 s.
        mDirectionChangeInterval = Random.Range(1f, 2f);
        // The range is ±180° around the current heading, clipped to 0 to 360. With mHeading 90 the
        // bounds are 0 and 270, so the new heading lies between 0 and 270.
        float lLowHeading = Mathf.Clamp(mHeading - mMaxHeadingChange, 0f, 360f);
        float lTopHeading = Mathf.Clamp(mHeading + mMaxHeadingChange, 0f, 360f);
        mHeading = Random.Range(lLowHeading, lTopHeading);
        mTargetRotation = new Vector3(0, mHeading, 0);
    }

    //---------------------------------------------------------------
    // Utility Methods - Hide
    //---------------------------------------------------------------

    IEnumerator Hide()
    {
        // Emits dust for 3 s. EnterHide and ExitHide each start a burst, covering both the
        // disappearance and the reappearance.
        mDustEmitter.emit = true;
        yield return new WaitForSeconds(3f);
        mDustEmitter.emit = false;
    }

    //---------------------------------------------------------------
    // BugState - Interface Methods
    //---------------------------------------------------------------

    public bool IsBugSafe()
    {
        // The bug is safe only at 6 units or more from the player.
        return !IsPlayerClose(mSafeDistance);
    }

    public bool IsDangerZone()
    {
        return IsPlayerClose(mDangerZoneDistance);
    }
    
    public bool DidBugReachCenterOfThePaddock()
    {
        float lDistanceFromPaddockCenter = Vector3.Distance(transform.position, mWaitingPaddock.transform.position);
        // Being within 5 units of the paddock's position counts as reaching the centre.
        if (lDistanceFromPaddockCenter >= 5f)
            return false;

        return true;
    }

    //---------------------------------------------------------------
    // Utility Methods 
    //---------------------------------------------------------------

    bool IsPlayerClose(float maxDistance)
    {
        // The player counts as close only when strictly nearer than maxDistance; at exactly
        // maxDistance the result is false.
        float lHowClose = Vector3.Distance(transform.position, PlayerManager.Player.transform.position);
        if (lHowClose >= maxDistance)
            return false;

        return true;
    }

    public bool IsPlayerCloseToFlee()
    {
        // Flee and follow both use 2 units; Wander decides between them with IsPlayerMyFriend.
        return IsPlayerClose(mFleeDistance);
    }

    public bool IsPlayerCloseToFollow()
    {
        return IsPlayerClose(mFollowDistance);
    }

    public bool IsPlayerMyFriend()
    {
        return mIsPlayerMyFriend;
    }

}
