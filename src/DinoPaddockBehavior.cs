/*
 * Drives a dinosaur in the paddock scene. Start builds a StateMachine that begins in
 * DinoPaddockIdleState, with DinoPaddockGlobalState as the global state, and registers it with
 * StateMachineManager. The paddock states then poll the four flags here to choose transitions.
 * Sleep, Drink and Eat are set from outside through their properties. The poke flag is set only by
 * a tap whose ray from the PaddockCamera first hits this object. Start subscribes to taps and
 * OnDestroy unsubscribes.
 */
using UnityEngine;

public class DinoPaddockBehavior : AgentBehavior
{
    public PlayerManager.DinosaurType DinosaurType;

    protected CapsuleCollider mCollider;
    protected StateMachine mStateMachine;

    /// <summary>
    /// True while HandleSingle is subscribed to single taps. It lets UnregisterTouchHandler skip
    /// when nothing was attached and stops a second unsubscribe.
    /// </summary>
    protected bool mAttachedToEvents;

    private bool mSleep;
    private bool mDrink;
    private bool mEat;
    private bool mPoke;

    /// <summary>
    /// Looked up by name in Awake. HandleSingle uses it to turn tap screen positions into rays.
    /// </summary>
    private GameObject mPaddockCamera;

    protected readonly string sIsPokeAnimator   = "IsPoke";
    protected readonly string sIsDrinkAnimator  = "IsDrink";
    protected readonly string sIsEatAnimator    = "IsEat";
    protected readonly string sIsSleepAnimator  = "IsSleep";

    protected readonly string sIsAchieveAnimator = "IsAchieve";

    protected static int sWakeUpAnimatorStateHash = Animator.StringToHash(string.Format("{0}.{1}", "Base Layer", "SleepExit")); // "Base Layer.SleepExit" (magic string)

    public StateMachine StateMachine
    {
        get { return mStateMachine; }
    }

    public bool Sleep
    {
        get { return mSleep; }
        set { mSleep = value; }
    }

    public bool Drink
    {
        get { return mDrink; }
        set { mDrink = value; }
    }

    public bool Eat
    {
        get { return mEat; }
        set { mEat = value; }
    }

    
    protected override void Awake()
    {
        base.Awake();
        mPaddockCamera = GameObject.Find("PaddockCamera");
    }

    protected override void Start()
    {
        base.Start();

        mCollider = gameObject.GetComponent<CapsuleCollider>();
        DebugUtils.AssertMessage(mCollider != null, "DinoRunner.Start() - mCollider is null");

        mStateMachine = new StateMachine();

        // The FSM starts in paddock idle and uses the paddock global state. The third state
        // argument is passed as null.
        mStateMachine.InitialiseFSM(this, DinoPaddockIdleState.Get, DinoPaddockGlobalState.Get, null);
        StateMachineManager.Get.AddFSM(mStateMachine);

        RegisterTouchHandler();
	}
	
	protected override void Update()
	{
        base.Update();
    }

    protected void OnDestroy()
    {
        UnregisterTouchHandler();
    }

    public void EnterIdle()
    {
        // Clearing on entry means a flag raised before Idle's EnterState runs, such as the poke
        // that ends sleep, is not acted on by Idle.
        ResetAllConditions();
    }

    public bool IsPoke()
    {
        return mPoke;
    }

    public void ExitIdle()
    {
    }

    public void EnterDrink()
    {
    }

    public bool IsDrink()
    {
        return mDrink;
    }

    public void ExitDrink()
    {
        ResetAllConditions();
    }

    public void EnterEat()
    {
    }

    public bool IsEat()
    {
        return mEat;
    }

    public void ExitEat()
    {
        ResetAllConditions();
    }

    public void EnterSleep()
    {
    }

    public bool IsSleep()
    {
        return mSleep;
    }

    public void ExitSleep()
    {
        MasterAudio.StopAllOfSound("Sleep");
        ResetAllConditions();
    }

    public void EnterAchieve()
    {
    }

    public void ExitAchieve()
    {
        ResetAllConditions();
    }

    public void RandomIdleAnimation()
    {
        // With integer arguments, Random.Range excludes its maximum, so randomValue is one of 0 to
        // 5. The values 0 to 3, four chances in six, take the first branch.
        float randomValue = UnityEngine.Random.Range(0, 6);
        if (randomValue < 4)
        {
        }
        else
        {
        }
    }

    /// <summary>
    /// All four flags are cleared together, not just the one that led to the current state. For
    /// example, leaving eat also drops a pending drink request.
    /// </summary>
    private void ResetAllConditions()
    {
        mPoke = false;
        mEat = false;
        mSleep = false;
        mDrink = false;
    }

    private void OnPoke()
    {
        mPoke = true;
    }

    private void RegisterTouchHandler()
    {
        InputManager.Get().Tap.Single += HandleSingle;
        mAttachedToEvents = true;
    }

    private void UnregisterTouchHandler()
    {
        if (mAttachedToEvents == false)
        {
            return;
        }

        // Returning when InputManager.Get() is null avoids dereferencing it. In that case
        // mAttachedToEvents stays true.
        if (InputManager.Get() == null)
        {
            return;
        }

        InputManager.Get().Tap.Single -= HandleSingle;
        mAttachedToEvents = false;
    }

    private void HandleSingle(object sender, GestureEventArgs e)
    {
        Ray cameraRay               = mPaddockCamera.camera.ScreenPointToRay(e.Position);
        RaycastHit screenRayHitInfo = new RaycastHit();

        // The ray has no distance limit, but only the nearest collider counts.
        if (Physics.Raycast(cameraRay, out screenRayHitInfo, Mathf.Infinity) == false)
        {
            return;
        }

        // A tap whose first hit is another object does not poke this dino, even if the dino lies
        // further along the ray.
        if (screenRayHitInfo.collider.gameObject != gameObject)
        {
            return;
        }

        OnPoke();
    }
}
