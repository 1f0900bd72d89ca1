using UnityEngine;
using System.Collections.Generic;

public class DinoBehavior : AgentBehavior
{
	private readonly string mAnimationsParameterFileName = "AnimatorParameters";
	private readonly string mAnimationStateHashesFileName = "AnimatorStateHashes";

	public bool IsLerpRunLookAround { get; set; }

	protected readonly float sMinAnimationRunSpeed = 1.01f;
	protected readonly float sMinAnimationWalkSpeed = 0.01f;

	protected string mCurrentPickUpID = "";
	
	protected AlignNavMeshAgentWithTerrain mAlignNavMesh;
	protected bool mIsSurfing = false;
	
	protected bool mIsRecoil;
	private bool mDisableAttractMode;
  private bool mSuspendAttactGUI = false;

	protected StateMachine mStateMachine;

	protected float mCurrentSpeed = 0;
	private float _previousAnimationSpeed;

	protected bool mIsRiverRide;
	protected bool mIsRunningALot;
	protected BoatBehavior mCurrentBoatBehavior;
	protected DinoNavigationHandler mNavigationHandler;
	protected DinoSoundHandler mSoundHandler;
	protected DinoNurturingHandler mNurturingHandler;
	protected bool mInteract;
	protected float mOrientateHeadLayerWeight;
	protected bool mAttract;
	protected bool mAchieve;
	protected bool mIsAIFailed;
	protected bool mIsAIInteract;
	protected bool mAIRaceDriver;
	protected bool mIsSliding;
	protected bool mIsAISucceed;

	public StateMachine StateMachine
	{
		get { return mStateMachine; }
	}
	
	public bool StopBehavior { get; set; }
	public bool IsNPC { get; private set; }
	private float fThirdLove;
	private bool bStopLove;
	private float fNextLove;

	private float fThirdLoveWithFriend;
	private bool bStopLoveWithFriend;
	private float fNextLoveWithFriend;

	public bool SleepBehavior { get; set; }

	private float fThirdDrink;
	private bool bStopDrink;

	public bool NopState { get; set; }

	public bool bStopSleep;

	public bool DinoPetting { get; set; }

	public bool EatBehavior { get; private set; }
	public bool DrinkBehavior  { get; private set; }
	public bool LoveBehavior  { get; private set; }
	public bool LoveWithFriend  { get; set; }

	
	protected bool mIsNonControlledState = true;
	
	protected DinoBehavior mDinoBehavior;
	public PlayerManager.DinosaurType DinosaurType;
	public PlayerManager.NutritionType NutritionType;
	public float DeltaDirection {get;set;}

	protected readonly float _minDistanceToMeetAFriend = 10.0f;
	private readonly float _closeDistance = 2.0f;
	private readonly float _farDistance = 20.0f;

	private bool mIsInsidePaddock = false;
	
	private float mAchievementTimer = 0.0f;
	private bool bLoopAchievement = false;

	private int mInteractLayer = -1;

	public eDinoGender DinoGender = eDinoGender.Female;
	public string DinoName;

	private bool mAboutTurn;
	private int mFleeHash;
	private int mTurnAboutHash;
	private float mFleeTimer;
	private float mFleeLength = 10f;

	private bool bArrivedAtPickup;

	public bool IsWarpToPaddock{	get; set;}
	public bool IsDinoMeetAFriend{	get; set;}
	
	public DinoBehavior GetFollowingBehaviour()
	{
		return mDinoBehavior;
	}

	public GameManager.DinoAreaID CurrentDinoAreaID{
		get { return _currentDinoAreaID; }
		set { _currentDinoAreaID = value; }
	}
	
	public Transform MyPaddock{
		get { return _myPaddock; }
		set { _myPaddock = value; }
	}

	#region Interface

	public void InitialiseNPC()
	{
		IsNPC = true;
		// NPCs use trigger colliders and a lower-priority avoidance value than the player's 1, so
		// they yield to the player.
		gameObject.collider.isTrigger = true;
		mNavigationHandler.GetNavMeshAgent().avoidancePriority = 2;
	}

	public bool IsPlayerCloseToPaddock()
	{
		if (MyPaddock == null)
		{
			return false;
		}
		
		float distance = Vector3.Distance(transform.position, MyPaddock.position);
		
		// Close means strictly under 2 units from the paddock's position.
		if (  distance >= _closeDistance)
		{
			return false;
		}
		return true;
	}

	public bool IsFarFromPlayer()
	{
		// The player counts as far away only while it is riding a boat.
		if (PlayerManager.Get().PlayerBehavior.IsSurfing())
		{
			return true;
		}
		return false;
	}

	public bool IsPlayerCloseToNPC()
	{
		// The player is never close to itself.
		if (gameObject == PlayerManager.Player)
		{
			return false;
		}

		// Close means strictly under 2 units from the player.
		float distance = Vector3.Distance(transform.position, PlayerManager.Player.transform.position);
		if (distance >= _closeDistance)
		{
			return false;
		}

		return true;
	}

	public bool IsInsidePaddock()
	{
		return mIsInsidePaddock;
	}

	public void EnterNPCMeetsFriend()
	{
		DebugUtils.LogMessage(MessageFilter.AI, DinosaurType + " EnterNPCMeetsFriend");

		gameObject.GetComponentInChildren<AlignNavMeshAgentWithTerrain>().OrientateNow(PlayerManager.Player.transform.position - transform.position);

		PlayAnimation(PlayerManager.ActionType.Love);
		SetBehaviorMove(false);
		fNextLove = 0.0f;
		bStopLove = false;

		mSoundHandler.NPCWaypointSound();
		DinoData data = PlayerManager.Get().DinoDataByDinoType(DinosaurType);
	}
	
	public void UpdateNPCMeetsFriend()
	{
		AnimatorStateInfo currentAnimInfo = mAnimationHandler.GetCurrentAnimStateInfo(0);
		if (mAnimationHandler.IsInTransition(0))
		{
			return;
		}
		
		float currentTime = currentAnimInfo.normalizedTime;
		// The first pass only moves fNextLove to 1 and the second stops, so no nurturing is
		// changed here. This state only runs one animation loop for the NPC.
		if (currentTime > fNextLove && !bStopLove)
		{
			fNextLove += 1;
			if (fNextLove > 1)
			{
				bStopLove = true;
				StopBehavior = true;
			}
		}
	}
	
	public void ExitNPCMeetsFriend()
	{
		DebugUtils.LogMessage(MessageFilter.AI, DinosaurType + " ExitNPCMeetsFriend");

		ResetNurturingActions();
		mSoundHandler.StopDinoSound(PlayerManager.ActionType.Love);
		mAnimationHandler.SetTrigger(PlayerManager.ActionType.IsNonControlled);
		SetBehaviorMove(true);
	}


	public void EnterFollowFriend()
	{
		DebugUtils.LogMessage(MessageFilter.AI, DinosaurType + " EnterFollowFriend");

		mDinoBehavior = PlayerManager.Get().PlayerBehavior;

        mIsInsidePaddock = false;

		mNavigationHandler.SetControlMethod(eControlSystem.eFollowPlayer);

    List<Transform> pictureTargets = new List<Transform>();
    StorybookEntryMetaData paddockPopMetadata = new StorybookEntryMetaData();
    string paddockPopCaption = "Found my friend";
    paddockPopMetadata.StorybookEvent = eStorybookEvent.eInteract;
    paddockPopMetadata.StorybookItem = eInteractionType.eFoundFriend;
    paddockPopMetadata.Target = DinoName;
    StorybookManager.Get.TakeScreenShot(paddockPopCaption, 0.0f, pictureTargets, paddockPopMetadata, true, false);

    if (!TutorialUIManager.Get().EventTriggered(TutorialUIManager.Events.DinoFollows))
		{
			MenuManager.Get.ForceSetPreviousMenuType(MenuManager.MenuType.ExplorationUI);
			TutorialUIManager.Get().TriggerTutorialEvent(TutorialUIManager.Events.DinoFollows);
		}
		else
		{
			MenuManager.Get.ShowMenuByType(MenuManager.MenuType.ExplorationUI);
		}

		ExplorationUIMenuHandler.Get.FriendsIconHandler.ShowIcon(DinosaurType);
	}
	
	public void UpdateFollowFriend()
	{
	}
	
	public void ExitFollowFriend()
	{
		ExplorationUIMenuHandler.Get.FriendsIconHandler.HideIcon(DinosaurType);
		DebugUtils.LogMessage(MessageFilter.AI, DinosaurType + " ExitFollowFriend");
	}



	public void EnterWarpToPaddock()
	{
		DebugUtils.LogMessage(MessageFilter.AI, DinosaurType + " EnterWarpToPaddock");
		WarpToPaddock();
	}
	
	public void UpdateWarpToPaddock()
	{
		
	}
	
	public void ExitWarpToPaddock()
	{
		DebugUtils.LogMessage(MessageFilter.AI, DinosaurType + " ExitWarpToPaddock");
		SetBehaviorMove(true);
	}

	
	
	public void EnterDinoMoveToPaddock()
	{
		DebugUtils.LogMessage(MessageFilter.AI, DinosaurType + " EnterMoveToPaddock");
		mNavigationHandler.SetControlMethod(eControlSystem.eFollow);
		mNavigationHandler.GetControlSystem().Target = MyPaddock.position;
	}
	
	public void UpdateDinoMoveToPaddock()
	{
		
	}
	
	public void ExitDinoMoveToPaddock()
	{
		DebugUtils.LogMessage(MessageFilter.AI, DinosaurType + " ExitMoveToPaddock");
	}

	public void EnterDinoWanderingInPaddock()
	{
		DebugUtils.LogMessage(MessageFilter.AI, DinosaurType + " EnterWanderingInPaddock");
		SetBehaviorMove(true);
		IsDinoMeetAFriend = false;
		StopBehavior = false;
		mNavigationHandler.SetControlMethod(eControlSystem.eWander);
	}
	
	public bool IsDinoInSafeArea()
	{
		// Safe only while the current area matches this dino's own area.
		return CurrentDinoAreaID == MyDinoAreaID;
	}
	
	public void UpdateDinoWanderingInPaddock()
	{
		
	}
	
	public void ExitDinoWanderingInPaddock()
	{
		DebugUtils.LogMessage(MessageFilter.AI, DinosaurType + " ExitWanderingInPaddock");
	}
	
	public void SetAIRaceDriver(bool bRaceDriver)
	{
		mAIRaceDriver = bRaceDriver;
	}
	
	public bool IsAIRaceDriver()
	{
		return mAIRaceDriver;
	}
	
	public void EnterRace()
	{
		SetBehaviorMove(true);
	}
	
	public void UpdateRace()
	{
		
	}
	
	public void ExitRace()
	{
		if( !IsAIInteract() && !IsAIFailed() && !IsAISucceed() ) {
			CameraManager.Get().SetCameraMode( CameraManager.Get().DefaultCameraMode );
		}
	}
	
	public void SetAIInteract(bool bInteract)
	{
		mIsAIInteract = bInteract;
	}
	
	public bool IsAIInteract()
	{
		return mIsAIInteract;
	}
	
	public bool IsAIInteractAnimationFinished()
	{
		// Without an InteractLayer the interaction counts as finished at once, so the state
		// machine does not wait on a layer that does not exist.
		if( mInteractLayer == -1 ) {
			return true;
		}
		
		return !mAnimationHandler.IsAnimationState( mInteractLayer, PlayerManager.ActionType.AIInteract );
	}
	
	public void EnterAIInteract()
	{
		mAnimationHandler.SetTrigger( PlayerManager.ActionType.AIInteract );
		// The layer index is looked up after the trigger is set. It stays -1 when the Animator has
		// no InteractLayer.
		mInteractLayer = mAnimationHandler.GetLayerIndex( "InteractLayer" );
		
		if( mInteractLayer == -1 ) {
			DebugUtils.LogMessage( "Missing InteractLayer on Animator" );
		}
	}
	
	public void UpdateAIInteract()
	{
		// Speed is forced to zero every frame so navigation cannot move the racer during the
		// interaction.
		mNavigationHandler.GetNavMeshAgent().speed = 0.0f;

		// mSlapping is set and cleared by the OnStartSlap and OnStopSlap animation events, so hits
		// only count inside that window of the clip.
		if (mSlapping)
		{
			DinoBehavior player = PlayerManager.Get().PlayerBehavior;
			if (player != null)
			{
				// Bounds overlap is an axis-aligned test of the two colliders' boxes, not an exact
				// shape test.
				if (collider.bounds.Intersects( player.collider.bounds))
				{
					mSoundHandler.Play3DSound("ImpactPunch");
					DinoDriver driver = GetComponent<DinoDriver>();
					if (driver != null)
					{
						ChaseManager.Get().GetCurrentRaceManager().RaceFinished(driver.GetDriverIndex());
						DebugUtils.Log("Dino Collision");

					}

					// Cleared after the first hit so one slap ends the race only once, even if the
					// bounds keep overlapping on later frames.
					mSlapping = false;
				}
			}
		}
	}
	
	public void ExitAIInteract()
	{
		mAnimationHandler.Reset( PlayerManager.ActionType.AIInteract );
		mIsAIInteract = false;
	}
	
	public void SetAIFailed( bool bFail )
	{
		mIsAIFailed = bFail;
	}
	
	public bool IsAIFailed()
	{
		return mIsAIFailed;
	}
	
	protected float mAIFailTimer = 0;
	public bool IsAIFailedAnimationFinished()
	{
		// The fail state lasts eight seconds of game time regardless of clip length. The timer is
		// reset only in EnterAIFailed.
		if( mAIFailTimer < 8.0f ) {
			return false;
		}
		
		return true;
	}
	
	public void EnterAIFailed()
	{
		PlayAnimation( PlayerManager.ActionType.AIFail );
		mAIFailTimer = 0.0f;
	}
	
	public void UpdateAIFailed()
	{
		mAIFailTimer += Time.deltaTime;

		// If the animator has fallen back into the racer state, the fail trigger is fired again so
		// the fail pose holds for the full eight seconds.
		if (mAnimationHandler.IsAnimationState(PlayerManager.ActionType.AIRacer))
		{
			PlayAnimation(PlayerManager.ActionType.AIFail);
		}
	}
	
	public void ExitAIFailed()
	{
		mAnimationHandler.Reset( PlayerManager.ActionType.AIFail );
		mIsAIFailed = false;
	}
	
	public void SetAISucceed( bool bSucceed )
	{
		mIsAISucceed = bSucceed;
	}
	
	public bool IsAISucceed()
	{
		return mIsAISucceed;
	}
	
	protected float mAISucceedTimer = 0;
	public bool IsAISucceedAnimationFinished()
	{
		// The success state also lasts a fixed eight seconds, counted by UpdateAISucceed.
		if( mAISucceedTimer < 8.0f ) {
			return false;
		}
		
		return true;
	}
	
	public void EnterAISucceed()
	{
		PlayAnimation( PlayerManager.ActionType.AISucceed );
		mAISucceedTimer = 0.0f;
	}
	
	public void UpdateAISucceed()
	{
		mAISucceedTimer += Time.deltaTime;
	}
	
	public void ExitAISucceed()
	{
		mAnimationHandler.Reset( PlayerManager.ActionType.AISucceed );
		mIsAISucceed = false;
	}

	public void WarpToPaddock()
	{
		SetBehaviorMove(false);
		WarpNavMeshAgentPosition(MyPaddock.position);
		IsWarpToPaddock = false;
	}

	private GameManager.DinoAreaID _currentDinoAreaID;
	public GameManager.DinoAreaID MyDinoAreaID;
	private Transform _myPaddock;

	#endregion

	/// <summary>
	/// 	Dino Main Logic
	/// </summary>
	#region Initialisation

	/// <summary>
	/// Called by Unity3D. Do basic setup.
	/// </summary>
	protected override void Awake()
	{
		base.Awake();

		// Initialise nurturing before player is switched in and out
		mNurturingHandler = gameObject.AddComponent<DinoNurturingHandler>();
		// Navigation is fetched, not added. The object must already carry a DinoNavigationHandler.
		mNavigationHandler = gameObject.GetComponent<DinoNavigationHandler>();
		mSoundHandler = gameObject.AddComponent<DinoSoundHandler>();
		mAnimationHandler = gameObject.AddComponent<DinoAnimationHandler>();
		// The handler is initialised with the parameter and state-hash files before any trigger or
		// float is set.
		mAnimationHandler.InitialiseAnimation(mAnimationsParameterFileName, mAnimationStateHashesFileName);
		mAlignNavMesh = GetComponentInChildren<AlignNavMeshAgentWithTerrain>();
    DebugUtils.AssertMessage(mAlignNavMesh != null, "DinoBehavior.Awake - mAlignNavMesh is null");

    GameObject attractGUIGO = GameObject.Find("GUIAttract");
    if (attractGUIGO == null) {
      DebugUtils.LogError("Missing GUIAttract GameObject");
    } else {
      mGUIAttract = attractGUIGO.GetComponent<GUIAttractHandler>();

      if (mGUIAttract == null) {
        DebugUtils.LogError("GUIAttract Object Missing GUIAttractHandler Component");
      }
    }

		SkinnedMeshRenderer[] meshRenderers = gameObject.GetComponentsInChildren<SkinnedMeshRenderer>();
		foreach (SkinnedMeshRenderer mesh in meshRenderers)
		{
			// Only meshes with "body" in their name get the shadow toggle in SetReceiveShadows.
			if(mesh.name.Contains("body"))
			{
				mBodyMeshList.Add(mesh);
			}
		}
	}

	/// <summary>
	/// Called by Unity3D. Ensures that a dinosaur is initialised as an NPC or player.
	/// </summary>
	protected override void Start()
	{
		base.Start();

		mStateMachine = new StateMachine();

		if (!IsNPC)
		{

			// The initial state's Enter is called by hand after InitialiseFSM, so the first state
			// is set up before the manager starts ticking.
			mStateMachine.InitialiseFSM( this, DinoWanderingInPaddock.Get, DinoGlobalState.Get);
			EnterDinoWanderingInPaddock();
		}
		else
		{
			mStateMachine.InitialiseFSM( this, DinoFollowLeader.Get, DinoGlobalState.Get);
			EnterFollowFriend();
		}
	
		StateMachineManager.Get.AddFSM(mStateMachine);
		UpdateWalkableMask();
	}
    
	#endregion
	
	protected override void Update()
	{
		base.Update();

		mCurrentSpeed = mNavigationHandler.GetAnimationSpeed();

		UpdateMecanim();
		
		mNurturingHandler.Update();

		mAnimationHandler.LerpRunLookAroundAnimation( IsLerpRunLookAround );

		// The mask is updated every frame so a change in the mainland lock takes effect without a
		// restart.
		UpdateWalkableMask();
	}

	#region Score
	
	#endregion

	#region Shared States
	
	private void UpdateMecanim()
	{
		// Eases the displayed speed toward the navigation speed at ten times the frame time, then
		// truncates to hundredths so tiny drifts do not keep nudging the Animator. Example:
		// previous 0.50, target 1.00, deltaTime 0.016 gives a blend factor of 0.16, so 0.58, which
		// truncates to 0.58. A blend factor above 1 is clamped by Lerp, so a long frame snaps
		// straight to the target.
		mCurrentSpeed = Mathf.Lerp(_previousAnimationSpeed, mCurrentSpeed, Time.deltaTime * 10);
		// The int cast truncates toward zero, so 0.999 becomes 0.99 and any positive speed under
		// 0.01 becomes 0, which IsMoving and IsIdle then treat as stopped.
		int speedThreshold = (int)(mCurrentSpeed * 100);
		mCurrentSpeed = speedThreshold / 100f;
		
		// This frame's smoothed value becomes the next frame's starting point. Writing the raw
		// navigation speed here instead would remove the easing.
		_previousAnimationSpeed = mCurrentSpeed;
		mAnimationHandler.SetFloat(PlayerManager.ActionType.Move, mCurrentSpeed);
	}

	public void PlayLookAround()
	{
		mAnimationHandler.SetTrigger(PlayerManager.ActionType.RunLook);
	}

	public bool IsRunningALot
	{
		get { return mIsRunningALot;}
		set 
		{ 
			if( value ) {
				mAnimationHandler.SetTrigger( PlayerManager.ActionType.RunOut );
			}
			mIsRunningALot = value;
		}
	}
	
	public bool IsRiverRide
	{
		get { return mIsRiverRide; }
	}
	
	/// <summary>
	/// This method is called to reset all nurturing actions. This often happens after an action has ran.
	/// </summary>
	public void ResetNurturingActions()
	{
		SleepBehavior = false;
		DrinkBehavior = false;
		EatBehavior = false;

		LoveBehavior = false;
		LoveWithFriend = false;

		mIsRecoil = false;
		NopState = false;

		mAnimationHandler.ResetAll();
	}
	
	/// <summary>
	/// Initialises the player dinosaur.
	/// </summary>
	public void InitialisePlayer()
	{
		StopPlayer();
		SetBehaviorMove(true);
		IsNPC = false;
		
		// A lower avoidance priority value ranks higher, so the player keeps right of way over
		// NPCs at 2.
		mNavigationHandler.GetNavMeshAgent().avoidancePriority = 1;
		gameObject.collider.isTrigger = false;
		
		mNavigationHandler.SetControlMethod(eControlSystem.eTankControl);
	}
	
	/// <summary>
	/// Disabling the agent also stops the player. Enabling reclaims the control system, which for
	/// NPCs only matters when racing.
	/// </summary>
	public void SetBehaviorMove( bool enabled )
	{
		mNavigationHandler.NavMeshAgentEnabled = enabled;
		
		if(enabled)
		{
			ClaimControlSystem();
		}
		else
		{
			StopPlayer();
		}
	}
	
	/// <summary>
	/// Gets the vertical animation floating point value. Used to determine how fast the player is moving.
	/// </summary>
	/// <returns>The vertical animation.</returns>
	public float GetAnimationSpeed()
	{
		return mCurrentSpeed;
	}
	
	public float GetSpeed()
	{
		return mNavigationHandler.GetSpeed();
	}
	
	/// <summary>
	/// Gets the current feeling of the dinosaur.
	/// </summary>
	/// <returns>The current feeling.</returns>
	public PlayerManager.NurturingType CurrentFeeling()
	{
		return mNurturingHandler.CurrentDinoFeelings;
	}
	
	/// <summary>
	/// Initialises the nurturing values for a dinosaur, provided by player manager.
	/// </summary>
	public void InitialiseNurturing(List<NurturingConfig.DinoNurturingData.NurturingData> dataList)
	{
		mNurturingHandler.InitialiseNurturing(dataList);
	}
	
	/// <summary>
	/// Warps the nav mesh agent position, if it is allowed by the control system.
	/// </summary>
	/// <param name="position">Position.</param>
	public void WarpNavMeshAgentPosition(Vector3 position)
	{
		mNavigationHandler.WarpNavMeshAgentPosition(position);
	}
	
	/// <summary>
	/// Determines whether this instance has exceeded a nurturing value threshold. Provided from player manager.
	/// </summary>
	/// <returns><c>true</c> if this instance is threshold exceeded the specified type; otherwise, <c>false</c>.</returns>
	public bool IsThresholdExceeded(int type)
	{
		return mNurturingHandler.IsThresholdExceeded(type);
	}
	
	public float GetCurrentNurturingByType(int type)
	{
		return mNurturingHandler.GetCurrentNurturingByType(type);
	}
	
	public float GetNurturyThresholdsByType(int type)
	{
		return mNurturingHandler.GetNurturyThresholdsByType(type);
	}

	public BoatBehavior GetCurrentBoat()
	{
		return mCurrentBoatBehavior;
	}
	
	#endregion
	
	#region Animation Methods
	
	public void PlayAnimation(PlayerManager.ActionType animation)
	{
		mAnimationHandler.SetTrigger(animation);
	}
	
	public void StopAnimation(PlayerManager.ActionType animation)
	{
		mAnimationHandler.Reset(animation);
	}
	
	public DinoNavigationHandler GetNavigationHandler()
	{
		return mNavigationHandler;
	}

	#endregion
	
  #region Bone Yard
  private BoneyardObject mBoneyard;
  public void SetBoneyard( BoneyardObject xBoneyard )
  {
    mBoneyard = xBoneyard;
  }

  public void SetIsBoneyard( bool bBoneyard )
  {
    mIsBoneyard = bBoneyard;
  }

  public bool GetIsBoneyard()
  {
    return mIsBoneyard;
  }

  public bool GetIsSurfing()
  {
    return mIsSurfing;
  }

protected bool mIsBoneyard = false;
  #endregion

	public void PlayBoneyardSound( bool enabled )
	{
		mInteract = enabled;
	}
	
  #region Waiting Sailing
  public void EnterWaitingSailing()
  {
    DebugUtils.LogMessage(MessageFilter.AI, DinosaurType + " EnterWaitingSailing:");

    BoatManager.Get.PlayerIsWaitingToSail = true;
    ControlSystem.IsControlLocked = true;
    BoatManager.Get.WarpToNextStation();
  }
  
  public void UpdateWaitingSailing()
  {
    MoveDinoWithInBoat();
  }

  public void ExitWaitingSailing()
  {
    DebugUtils.LogMessage(MessageFilter.AI, DinosaurType + " ExitWaitingSailing:");

    BoatManager.Get.PlayerIsWaitingToSail = false;
    ControlSystem.IsControlLocked = false;
  }
  #endregion
  
  #region Waiting To Sail
  public void EnterWaitingToSail()
  {
    DebugUtils.LogMessage(MessageFilter.AI, DinosaurType + " EnterWaitingToSail:");

    BoatManager.Get.PlayerIsWaitingToSail = true;
    StopPlayer();
    ControlSystem.IsControlLocked = true;
    
    mCurrentBoatBehavior.IsOccupied = true;
    // Terrain alignment is off during the ride. EnterGetOffTheBoat turns it back on.
    mAlignNavMesh.enabled = false;
    mAlignNavMesh.gameObject.transform.rotation = mCurrentBoatBehavior.transform.rotation;
    mNavigationHandler.SetControlMethod(eControlSystem.eStatic);
    
    // The warp, achievement and snapshot only run while the agent is still enabled. A second entry
    // after it was disabled skips them.
    if ( mNavigationHandler.NavMeshAgentEnabled )
    {
      WarpNavMeshAgentPosition( mCurrentBoatBehavior.transform.position );
      // The boat's orientation child is cached so MoveDinoWithInBoat can follow it every frame.
      boatAnimationTransform = mCurrentBoatBehavior.gameObject.GetComponentInChildren<BoatOrientationHandler>().transform;
      
      // The agent is turned off after the warp so navigation cannot pull the dino off the moving
      // boat.
      mNavigationHandler.NavMeshAgentEnabled = false;
  
      AchievementManager.Get.IncrementInteractionAchievement("eBoatRide", 1);
  
      List<Transform> pictureTargets = new List<Transform>();
      StorybookEntryMetaData paddockPopMetadata = new StorybookEntryMetaData();
  
      string paddockPopCaption = "Went on a river ride";
  
      paddockPopMetadata.StorybookEvent = eStorybookEvent.eInteract;
      paddockPopMetadata.StorybookItem  = eInteractionType.eBugs;
  
      StorybookManager.Get.TakeScreenShot(paddockPopCaption, 0.0f, pictureTargets, paddockPopMetadata, true, false );
    }
  }
  
  public bool IsBoatReadyToContinue()
  {
    return BoatManager.Get.IsBoatReadyToDepart;
  }
  
  public void UpdateWaitingToSail()
  {
    MoveDinoWithInBoat();
  }
  
  public void ExitWaitingToSail()
  {
    DebugUtils.LogMessage(MessageFilter.AI, DinosaurType + " ExitWaitingToSail:");
    mIsRiverRide = false;
    BoatManager.Get.PlayerIsWaitingToSail = false;
    ControlSystem.IsControlLocked = false;
  }
  #endregion
  
  #region Get Off The Boat
  public void EnterGetOffTheBoat()
  {
    DebugUtils.LogMessage(MessageFilter.AI, DinosaurType + " EnterGetOffTheBoat:");

    mIsSurfing = false;
    mAlignNavMesh.enabled = true;
    
    ResetNurturingActions();
  }
  
  public void ExitGetOffTheBoat()
  {
    DebugUtils.LogMessage(MessageFilter.AI, DinosaurType + " ExitGetOffTheBoat:");

    // Warps before switching back to tank control so the dino lands at the boat's position on the
    // nav mesh.
    WarpNavMeshAgentPosition( mCurrentBoatBehavior.transform.position );
    mNavigationHandler.SetControlMethod( eControlSystem.eTankControl );
    mCurrentBoatBehavior.IsOccupied = false;
    mCurrentBoatBehavior = null;
    mIsRiverRide = false;
    BoatManager.Get.PlayerIsWaitingToSail = false;
  }
  #endregion
  
  #region Boat
  private void MoveDinoWithInBoat()
  {
    transform.position = boatAnimationTransform.position;
    mAlignNavMesh.gameObject.transform.forward = mCurrentBoatBehavior.transform.forward;
    // Keeps the boat's heading but takes the up direction from the animated child, so the dino
    // tilts with the boat.
    mAlignNavMesh.gameObject.transform.rotation = Quaternion.LookRotation( mAlignNavMesh.gameObject.transform.forward, boatAnimationTransform.up );
  }
  
  public void EnterBoat()
  {
    DebugUtils.LogMessage(MessageFilter.AI, DinosaurType + " EnterBoat:");

    mIsSurfing = true;
  }
  
  public void UpdateBoat()
  {
    MoveDinoWithInBoat();
  }

  public bool IsDinoInStation()
  {
    if( mCurrentBoatBehavior == null ) {
      DebugUtils.LogError( "mCurrentBoatBehavior must not be null" );
      return false;
    }
    
    return mCurrentBoatBehavior.IsBoatInStation;
  }
  
  public bool IsSurfing()
  {
    return mIsSurfing;
  }
  #endregion
  
  #region Dino Body Of Water
  public void ExitBoat()
  {
    DebugUtils.LogMessage(MessageFilter.AI, DinosaurType + " ExitBoat:");
  }

  #endregion
  
  #region New Shared States
  
  protected Transform boatAnimationTransform;
  
  /// <summary>
  /// Called when the player behaviour enters the move state.
  /// Will cancel idle sounds and attract mode.
  /// </summary>
  public void EnterMove()
  {
		HideGUIAttract();

		DebugUtils.LogMessage(MessageFilter.AI, DinosaurType + " EnterMove:");

		mSoundHandler.CancelIdleSounds();
		mSoundHandler.PlayWaypointSound();
	}
	
	/// <summary>
	/// Decreases the nurturing values depending on whether the dinosaur walks or runs.
	/// </summary>
	public void UpdateMove()
	{
		// A speed above 0.01 and up to 1.01 counts as walking, and anything above 1.01 counts as
		// running. At 0.01 or below nothing is drained here.
		if (mCurrentSpeed > sMinAnimationWalkSpeed && mCurrentSpeed <= sMinAnimationRunSpeed)
		{
			mNurturingHandler.DecreaseAllNurturyValuesBy(PlayerManager.ActionType.Walk);
		}
		else if (mCurrentSpeed > sMinAnimationRunSpeed)
		{
			mNurturingHandler.DecreaseAllNurturyValuesBy(PlayerManager.ActionType.Run);
		}
	}
	
	/// <summary>
	/// Determines whether this instance is moving.
	/// </summary>
	/// <returns><c>true</c> if this instance is moving; otherwise, <c>false</c>.</returns>
	public bool IsMoving()
	{
		// Speed comes from UpdateMecanim and has already been truncated to hundredths, so a speed
		// under 0.01 counts as stopped.
		if (mCurrentSpeed <= 0)
		{
			return false;
		}
		return true;
	}
	
	/// <summary>
	/// Called when the player state machine exits the move state.
	/// </summary>
	public void ExitMove()
	{
		DebugUtils.LogMessage(MessageFilter.AI, DinosaurType + " ExitMove");
	}


	protected float mIdleTimer = 0;
    public void DisableAttractMode(bool bAttractMode)
    {
        mDisableAttractMode = bAttractMode;
    }

	protected bool mIsNamePanelDropped = false;

  public void SuspendAttractMode( bool bSuspendGUI  )
  {
    mSuspendAttactGUI = bSuspendGUI;
  }

  #endregion

  #region Idle
  /// <summary>
  /// Called when the player behaviour enters the idle state. This is called constantly within a dino's idle animation, 
  /// unless it transitions to a different state like love.
  /// Stops the player and resets all nurturing actions.
  /// </summary>
  public void EnterIdle()
	{
		DebugUtils.LogMessage(MessageFilter.AI, DinosaurType + " EnterIdle");

		StopPlayer();
		SetBehaviorMove(true);
		StopBehavior = false;

		mAnimationHandler.SetTrigger(PlayerManager.ActionType.Idle);
		mIdleTimer = 0;

		mIsNamePanelDropped = false;
  }

	/// <summary>
	/// Updates the player state machine when in the idle state.
	/// Calculates how long a dino while until the attract mode begins.
	/// </summary>
	public void UpdateIdle()
	{
		mNurturingHandler.DecreaseAllNurturyValuesBy(PlayerManager.ActionType.Idle);

		// Any steering input holds the idle timer still, so attract and the name panel only count
		// true idle time.
		if( DeltaDirection != 0f ) {
			return;
		}

		if (!mDisableAttractMode)
		{
			mIdleTimer += Time.deltaTime;

			// The name panel is shown at most once per idle period. EnterIdle clears the flag.
			if ( !mIsNamePanelDropped && CanShowNamePanel() )
			{
				mIsNamePanelDropped = true;
				MenuManager.Get.ExplorationUI.ShowNamePopUp();
			}

			// Reads mGUIAttract without a null check. Awake only logs when GUIAttract is missing,
			// and this line then fails at runtime.
			if (mIdleTimer > mGUIAttract.mIdleTimeThreshold)
			{
				if( !mSuspendAttactGUI ) {
					TriggerGUIAttract();
				}
				
				// TriggerAnimAttract resets mIdleTimer, so attract fires again only after another
				// full threshold of idle time.
				TriggerAnimAttract();
			}
		}
	}

	/// <summary>
	/// Determins if the current animation state is the idle animation.
	/// </summary>
	/// <returns><c>true</c> if this instance is in idle animation; otherwise, <c>false</c>.</returns>
	public bool IsInIdleAnimation()
	{
		return mAnimationHandler.IsAnimationState(PlayerManager.ActionType.Idle);
	}
	
	/// <summary>
	/// Determines whether this instance is no longer moving.
	/// </summary>
	/// <returns><c>true</c> if this instance is idle; otherwise, <c>false</c>.</returns>
	public bool IsIdle()
	{
		if (mCurrentSpeed > 0)
		{
			return false;
		}
		
		// While routing to a resource the dino counts as not idle until arrival is flagged, even
		// at zero speed. This stops a pause en route from being read as an idle.
		if (mNavigationHandler.GetCurrentControlSystem() == eControlSystem.eRouteToResource && !bArrivedAtPickup )
		{
			return false;
		}
		
		return true;
	}
	
	/// <summary>
	/// Called when the player behaviour exits the idle state.
	/// </summary>
	public void ExitIdle()
	{
		DebugUtils.LogMessage(MessageFilter.AI, DinosaurType + " ExitIdle");

		// The arrival flag lasts only one idle period, so the next route to a resource starts as
		// not arrived.
		bArrivedAtPickup = false;
    mSuspendAttactGUI = false;

    mAnimationHandler.Reset(PlayerManager.ActionType.Idle);
	}

	private bool CanShowNamePanel()
	{
		if (MenuManager.Get == null)
		{
			DebugUtils.LogWarning ("MenuManager.Get is NULL");
			return false;
		}

		if (MenuManager.Get.ExplorationUI == null)
		{
			DebugUtils.LogWarning ("MenuManager.Get.ExplorationUI is NULL");
			return false;
		}

		if (mIdleTimer < MenuManager.Get.ExplorationUI.DelayForChapeterObjetive)
		{
			return false;
		}

		return true;
	}


	
	#endregion
	
	#region Love
	
	/// <summary>
	/// Called when a dinosaur enters the love state.
	/// Plays the love animation, determines the how much nurturing will be increased by after the animation ends. This is event based.
	/// This will also reset the behaviour movement.
	/// </summary>
	public void EnterLove()
	{
		DebugUtils.LogMessage(MessageFilter.AI, DinosaurType + " EnterLove");
		
		SetBehaviorMove(false);
		
		PlayAnimation(PlayerManager.ActionType.Love);
		fNextLove = 0.0f;

		// One third of the missing love. Example: a current value of 40 gives (100 - 40) * 0.33 =
		// 19.8 per step, and three steps give 99.4. The value is fixed at entry, so the steps stay
		// equal even though the fill rises between them.
		fThirdLove = (100 - mNurturingHandler.GetCurrentNurturingByType(1)) * 0.33f;

		bStopLove = false;
	}
	
	/// <summary>
	/// Updates the love.
	/// </summary>
	public void UpdateLove()
	{
		AnimatorStateInfo currentAnimInfo = mAnimationHandler.GetCurrentAnimStateInfo(0);
		// normalizedTime is only read outside transitions, since during a blend the reported state
		// may still be the previous one and its time would trigger fills too early.
		if (mAnimationHandler.IsInTransition(0))
		{
			return;
		}
		
		float currentTime = currentAnimInfo.normalizedTime;
		// Each time normalizedTime passes the next whole loop, fNextLove moves up by one. Values
		// 1, 2 and 3 each add a third of the love, and 4 stops the behaviour, so the love
		// animation plays three full fills before StopBehavior is raised.
		if (currentTime > fNextLove && !bStopLove)
		{
			fNextLove += 1;
			if (fNextLove > 3)
			{
				bStopLove = true;
				StopBehavior = true;
			}
			else
			{

				
				float currentFillValue = mNurturingHandler.GetCurrentNurturingByType(1);
				mNurturingHandler.SetNurturyValueByType("Mom", currentFillValue + fThirdLove);
				
				// Range with int arguments excludes the upper bound, so the index is 0 or 1.
				int randIndex = UnityEngine.Random.Range(0, 2);
				mAnimationHandler.SetFloat(PlayerManager.ActionType.AchieveIndex, randIndex);
			}
		}
	}

	/// <summary>
	/// Called when the player behaviour exits the love state.
	/// This resets all nurturing actions to reset the love state.
	/// </summary>
	public void ExitLove()
	{
		DebugUtils.LogMessage(MessageFilter.AI, DinosaurType + " ExitLove");
		
		ResetNurturingActions();
		
		ControlSystem.IsControlLocked = false;
		
		mSoundHandler.StopDinoSound( PlayerManager.ActionType.Love );
		
		PlayAnimation( PlayerManager.ActionType.Idle );
		
		CameraManager.Get().SetCameraMode( CameraManager.Get().DefaultCameraMode );
	}
	
	/// <summary>
	/// Called when a dinosaur enters the love with friend state.
	/// Love with friend includes both dinosaurs having their love bar filled up.
	/// Plays the love animation, determines the how much nurturing will be increased by after the animation ends. This is event based.
	/// This will also reset the behaviour movement.
	/// </summary>
	public void EnterLoveWithFriend()
	{
		DebugUtils.LogMessage(MessageFilter.AI, DinosaurType + " EnterLoveWithFriend");
		
		SetBehaviorMove(false);
		
		PlayAnimation(PlayerManager.ActionType.Love);
		fNextLoveWithFriend = 0.0f;

		// Same third as in EnterLove. Example: a current value of 70 gives 9.9 added once.
		fThirdLoveWithFriend = (100 - mNurturingHandler.GetCurrentNurturingByType(1)) * 0.33f;			

		bStopLoveWithFriend = false;
		
		if(!IsNPC)
		{
			NurturingIconHandler.Get().HideNurturingIcons();
		}

		if (_lastFriendTransform == null)
		{
			return;
		}

		gameObject.GetComponentInChildren<AlignNavMeshAgentWithTerrain>().OrientateNow(_lastFriendTransform.position - transform.position);
	}

	private Transform _lastFriendTransform;

	public void UpdateLoveWithFriend()
	{
		AnimatorStateInfo currentAnimInfo = mAnimationHandler.GetCurrentAnimStateInfo(0);
		if (mAnimationHandler.IsInTransition(0))
		{
			return;
		}
		
		float currentTime = currentAnimInfo.normalizedTime;
		// Unlike plain love, the counter reaches 1 on the first pass and adds one third, then
		// reaching 2 stops it. Love with a friend therefore adds a single third of the missing
		// love.
		if (currentTime > fNextLoveWithFriend && !bStopLoveWithFriend)
		{
			fNextLoveWithFriend += 1;
			if (fNextLoveWithFriend > 1)
			{
				bStopLoveWithFriend = true;
				StopBehavior = true;
			}
			else
			{				
				float currentFillValue = mNurturingHandler.GetCurrentNurturingByType(1);
				mNurturingHandler.SetNurturyValueByType("Mom", currentFillValue + fThirdLoveWithFriend);
				
				int randIndex = UnityEngine.Random.Range(0, 2);
				mAnimationHandler.SetFloat(PlayerManager.ActionType.AchieveIndex, randIndex);
			}
		}
	}
	
	/// <summary>
	/// Called when the player behaviour exits the love with friend state.
	/// This resets all nurturing actions to reset the love state.
	/// </summary>
	public void ExitLoveWithFriend()
	{
		DebugUtils.LogMessage(MessageFilter.AI, DinosaurType + " ExitLoveFriend");
		
		ResetNurturingActions();
		
		ControlSystem.IsControlLocked = false;
		
		if (!IsNPC)
		{
			NurturingIconHandler.Get().ShowNurturingIcons();
		}
		
		mSoundHandler.StopDinoSound( PlayerManager.ActionType.Love );
		
		PlayAnimation(PlayerManager.ActionType.Idle);
		
		CameraManager.Get().SetCameraMode( CameraManager.Get().DefaultCameraMode );
	}
	
	#endregion
	
	#region Drink
	public void DrinkPickUp()
	{
		float currentFillValue = mNurturingHandler.GetCurrentNurturingByType(3);
		mNurturingHandler.SetNurturyValueByType("Water", currentFillValue + fThirdDrink);
	}
	
	/// <summary>
	/// Called when a dinosaur enters the drink state.
	/// Plays the drink animation, determines the how much nurturing will be increased by after the animation ends. This is event based.
	/// </summary>
	public void EnterDrink()
	{
		DebugUtils.LogMessage(MessageFilter.AI, DinosaurType + " EnterDrink");
		
		SetBehaviorMove(false);
		
		PlayAnimation(PlayerManager.ActionType.Drink);
		
		// A third of the missing water. The value is fixed at entry and only used by DrinkPickUp,
		// which is called from outside this state.
		fThirdDrink = (100 - mNurturingHandler.GetCurrentNurturingByType(3)) * 0.33f;		
		
		bStopDrink = false;
	}
	
	/// <summary>
	/// Updates the drink.
	/// </summary>
	public void UpdateDrink()
	{
		// Runs before the transition check, so water keeps rising even while the animator is
		// blending.
		mNurturingHandler.IncreaseNurturyValueByType("Water");
		
		if (mAnimationHandler.IsInTransition(0))
		{
			return;
		}
		
		AnimatorStateInfo currentAnimInfo = mAnimationHandler.GetCurrentAnimStateInfo(0);
		float currentTime = currentAnimInfo.normalizedTime;
		
		// Drinking ends after the drink animation has looped past three full cycles. The water
		// value rises every frame until then through IncreaseNurturyValueByType.
		if (currentTime > 3 && !bStopDrink)
		{
			bStopDrink = true;
			StopBehavior = true;
		}
	}
	
	/// <summary>
	/// Called when the player behaviour exits the drink state.
	/// This resets all nurturing actions to reset the drink state.
	/// </summary>
	public void ExitDrink()
	{
		DebugUtils.LogMessage(MessageFilter.AI, DinosaurType + " ExitDrink");
		
		ResetNurturingActions();

		mSoundHandler.StopDinoSound( PlayerManager.ActionType.Drink );
		
		PlayAnimation(PlayerManager.ActionType.Idle);
		
		CameraManager.Get().SetCameraMode( CameraManager.Get().DefaultCameraMode );
	}
	#endregion
	
	#region Eat
	
	public void EatFoodPickUp()
	{
		if (mFoodPickUpHandler == null)
		{
			DebugUtils.LogError("FoodPickUp is null");
			return;
		}

		mFoodPickUpHandler.ShowNextFood();   
	}

  public FoodPickUpHandler mFoodPickUpHandler;
	
	/// <summary>
	/// Called when a dinosaur enters the eat state.
	/// Plays the eat animation, determines the how much nurturing will be increased by after the animation ends. This is event based.
	/// </summary>
	public void EnterEat()
	{
		DebugUtils.LogMessage(MessageFilter.AI, DinosaurType + " EnterEat");
		
		PlayAnimation(PlayerManager.ActionType.Eat);
		
		SetBehaviorMove(false);
	}
	
	/// <summary>
	/// Updates the eat.
	/// </summary>
	public void UpdateEat()
	{
		mNurturingHandler.IncreaseNurturyValueByType(mCurrentPickUpID);
	}
	
	/// <summary>
	/// Called when the player behaviour exits the eat state.
	/// This resets all nurturing actions to reset the eat state.
	/// </summary>
	public void ExitEat()
	{
		DebugUtils.LogMessage(MessageFilter.AI, DinosaurType + " ExitEat");
		
		ResetNurturingActions();

		mSoundHandler.StopDinoSound( PlayerManager.ActionType.Eat  );
		
		PlayAnimation(PlayerManager.ActionType.Idle);
		
		CameraManager.Get().SetCameraMode( CameraManager.Get().DefaultCameraMode );
	}
	#endregion
	
	#region Nope_State
	/// <summary>
	/// Called when a dinosaur enters the nope state.
	/// Plays the nope animation and will reset the behaviour movement.
	/// </summary>
	public void EnterNopState()
	{
		DebugUtils.LogMessage(MessageFilter.AI, DinosaurType + " EnterNopState");
		
		PlayAnimation( PlayerManager.ActionType.DontLikeIt);
		SetBehaviorMove(false);
	}
	
	/// <summary>
	/// Updates the nope state.
	/// </summary>
	public void UpdateNopState()
	{
		
	}
	
	/// <summary>
	/// Determines whether this instance's nope animation is finished.
	/// </summary>
	/// <returns><c>true</c> if this instance is nope animation finished; otherwise, <c>false</c>.</returns>
	public bool IsNopAnimationFinished()
	{
		return mAnimationHandler.IsAnimationState(PlayerManager.ActionType.Idle);
	}
	
	/// <summary>
	/// Called when the player behaviour exit's the nope state.
	/// This resets all nurturing actions to reset the nope state.
	/// </summary>
	public void ExitNopState()
	{
		DebugUtils.LogMessage(MessageFilter.AI, DinosaurType + " ExitNopState");
		
		ResetNurturingActions();
	}
	
	#endregion
	
	#region SleepInto
	/// <summary>
	/// Called when a dinosaur enters the sleep into state.
	/// This plays the sleep animation and will reset the behaviour movement.
	/// </summary>
	public void EnterSleepInto()
	{
		DebugUtils.LogMessage(MessageFilter.AI, DinosaurType + " EnterSleepInto");
		
		PlayAnimation(PlayerManager.ActionType.Sleep);
		
		SetBehaviorMove(false);
	}
	
	/// <summary>
	/// Updates the sleep into state.
	/// </summary>
	public void UpdateSleepInto()
	{
		
	}
	
	/// <summary>
	/// Determines whether this instance's sleep into animation is finished.
	/// </summary>
	/// <returns><c>true</c> if this instance is sleep into all animation finished; otherwise, <c>false</c>.</returns>
	public bool IsSleepIntoAnimationFinished()
	{
		return mAnimationHandler.IsAnimationState(PlayerManager.ActionType.Sleep);
	}
	
	/// <summary>
	/// Called when the player behaviour exits the sleep into state.
	/// </summary>
	public void ExitSleepInto()
	{
		DebugUtils.LogMessage(MessageFilter.AI, DinosaurType + " ExitSleepInto");
		
	}
	#endregion
	
	#region Sleep
	/// <summary>
	/// Called when a dinosaur enters the sleep state.
	/// </summary>
	public void EnterSleep()
	{
		DebugUtils.LogMessage(MessageFilter.AI, DinosaurType + " EnterSleep");
		
		bStopSleep = false;
	}
	
	/// <summary>
	/// Updates the sleep state.
	/// </summary>
	public void UpdateSleep()
	{
		AnimatorStateInfo currentAnimInfo = mAnimationHandler.GetCurrentAnimStateInfo(0);
		if (mAnimationHandler.IsInTransition(0))
		{
			return;
		}
	}
	
	/// <summary>
	/// Called when the player behaviour exits the sleep state.
	/// This resets all nurturing actions to reset the sleep state.
	/// </summary>
	public void ExitSleep()
	{
		DebugUtils.LogMessage(MessageFilter.AI, DinosaurType + " ExitSleep");
		
		ResetNurturingActions();
		
		mSoundHandler.StopDinoSound( PlayerManager.ActionType.Sleep);
	}
	#endregion
	
	#region WakeUp
	/// <summary>
	/// Called when a dinosaur enter the wake up state.
	/// Plays the sleep animation and will reset the behaviour movement.
	/// </summary>
	public void EnterWakeUp()
	{
		DebugUtils.LogMessage(MessageFilter.AI, DinosaurType + " EnterWakeUp");
		
		PlayAnimation(PlayerManager.ActionType.Sleep);
		SetBehaviorMove(false);
	}
	
	/// <summary>
	/// Updates the wake up state.
	/// </summary>
	public void UpdateWakeUp()
	{
		
	}
	
	/// <summary>
	/// Called when the player behaviour exits the wake up state.
	/// </summary>
	public void ExitWakeUp()
	{
		DebugUtils.LogMessage(MessageFilter.AI, DinosaurType + " ExitWakeUp");
	}
	
	/// <summary>
	/// Determines whether this instance's wake up animation is finished. In this instance, it determines whether the player behaviour
	/// is in the idle animation state.
	/// </summary>
	/// <returns><c>true</c> if this instance is wake up animation finished; otherwise, <c>false</c>.</returns>
	public bool IsWakeUpAnimationFinished()
	{
		return mAnimationHandler.IsAnimationState(PlayerManager.ActionType.Idle);
	}
	#endregion
	
	#region Recoil
	/// <summary>
	/// Calls when a dinosaur enter the recoil state.
	/// Plays the "freeze" like animation for a few seconds to create a recoiled look towards the adult(s).
	/// Will also lock the control system, stopping the player from moving.
	/// </summary>
	public void EnterRecoil()
	{
		DebugUtils.LogMessage(MessageFilter.AI, DinosaurType + " EnterRecoil");
		
		mAnimationHandler.SetTrigger(PlayerManager.ActionType.Recoil);
		ControlSystem.IsControlLocked = true;
		StopPlayer();
	}

	/// <summary>
	/// Called when a dinosaur exit the recoil state.
	/// Will reset the control lock on the player.
	/// </summary>
	public void ExitRecoil()
	{
		DebugUtils.LogMessage(MessageFilter.AI, DinosaurType + " ExitRecoil");
		
		mIsRecoil = false;
		ControlSystem.IsControlLocked = false;
	}

	/// <summary>
	/// Updates the recoil.
	/// </summary>
	public void UpdateRecoil()
	{
		// Backs away at one unit per second along the facing direction while recoiling.
		Vector3 recoilVelocity =  (-1.0f *GetForwardVector() * Time.deltaTime) ;
		mNavigationHandler.GetNavMeshAgent().Move(recoilVelocity);
	}
	
	/// <summary>
	/// Determines whether this instance IsRecoil.
	/// </summary>
	/// <returns><c>true</c> if this instance is recoil; otherwise, <c>false</c>.</returns>
	public bool IsRecoil()
	{
		return mIsRecoil;
	}

	/// <summary>
	/// Determines whether this instance's recoil animation is finished. In this instance, it determines whether the player behaviour
	/// is in the idle animation state.
	/// </summary>
	/// <returns><c>true</c> if this instance is recoil animation finished; otherwise, <c>false</c>.</returns>
	public bool IsRecoilAnimationFinished()
	{
		return mAnimationHandler.IsAnimationState(PlayerManager.ActionType.Idle);
	}
	#endregion
	
	#region Achieve
	public void DoAchieveAnim()
	{
		mAchieve = true;
	}

	public void DoAchievementLoop()
	{
		mAchieve = true;
		bLoopAchievement = true;
	}
	
	/// <summary>
	/// Called when a dinosaur enters the achieved state.
	/// Plays the love animation and hides the nurturing icons of the player.
	/// </summary>
	public void EnterAchieve()
	{
		SetBehaviorMove(false);
		
		PlayAnimation(PlayerManager.ActionType.Love);
		
		mAchievementTimer = 0.0f;
		
		if (!IsNPC)
		{
			NurturingIconHandler.Get().HideNurturingIcons();
		}
		
		DebugUtils.LogMessage(MessageFilter.AI, DinosaurType + " EnterAchieve");
	}
	
	/// <summary>
	/// Determines whether this instance should play the achieve animation.
	/// </summary>
	/// <returns><c>true</c> if this instance is achieve; otherwise, <c>false</c>.</returns>
	public bool IsAchieve()
	{
		return mAchieve;
	}
	
	/// <summary>
	/// Determines whether this instance's anim is done.
	/// </summary>
	/// <returns><c>true</c> if this instance is achievement anim done; otherwise, <c>false</c>.</returns>
	public bool IsAchievementAnimDone()
	{
		if (bLoopAchievement)
		{
			return false;
		}
		// Compares game time against the current base clip's length. A looping achievement never
		// finishes until FinishAchieveLoop clears the loop flag.
		if (mAchievementTimer >=  mAnimationHandler.GetCurrentAnimStateInfo(0).length)
		{
			return true;
		}
		
		return false;
	}
	
	/// <summary>
	/// Finishes the achieve loop.
	/// </summary>
	public void FinishAchieveLoop()
	{
		bLoopAchievement = false;
	}

	/// <summary>
	/// Updates the achieve.
	/// </summary>
	public void UpdateAchieve()
	{
		mAchievementTimer += Time.deltaTime;
		
	}
	/// <summary>
	/// Called when the player behaviour exits the achieved state.
	/// Resets to the behaviour achieved state, and will reset the camera mode.
	/// </summary>
	public void ExitAchieve()
	{
		mAchieve = false;
		
		bLoopAchievement = false;
		
		if (!IsNPC)
		{
			NurturingIconHandler.Get().ShowNurturingIcons();
		}
		
		DebugUtils.LogMessage(MessageFilter.AI, DinosaurType + " ExitAchieve");
		
		CameraManager.Get().SetCameraMode( CameraManager.Get().DefaultCameraMode );
	}
	#endregion
	
	#region Interact
	/// <summary>
	/// Called when a dinosaur enters the interact state.
	/// Plays the interact animation and will reset the behaviour movement.
	/// </summary>
	public void EnterInteract()
	{
		DebugUtils.LogMessage(MessageFilter.AI, DinosaurType + " EnterInteract");
		
		PlayAnimation(PlayerManager.ActionType.Interact);
		SetBehaviorMove(false);
	}
	
	public bool IsInteract()
	{
		// A pending interaction only starts once the dino is back in idle.
		return mInteract && mAnimationHandler.IsAnimationState(PlayerManager.ActionType.Idle);
	}

	protected void SetInteract()
 	{
		mInteract = true;	
	}
	
	/// <summary>
	/// Determines whether this instance's interact animation is finished.
	/// </summary>
	/// <returns><c>true</c> if this instance is interact animation finished; otherwise, <c>false</c>.</returns>
	public bool IsInteractAnimationFinished()
	{
		return mAnimationHandler.IsAnimationState(PlayerManager.ActionType.Idle);
	}
	
	/// <summary>
	/// Called when the player behaviour exits the interact state.
	/// </summary>
	public void ExitInteract(bool bResetCamera)
	{
		DebugUtils.LogMessage(MessageFilter.AI, DinosaurType + " ExitInteract");
		
		mInteract = false;
		
    if( bResetCamera ) {
		  CameraManager.Get().SetCameraMode( CameraManager.Get().DefaultCameraMode );
    }
	}
	#endregion
	
	#region Attract
	/// <summary>
	/// Called when a dinosaur enters the attract state.
	/// Plays the attract animation and listens for taps that end it.
	/// </summary>
	public void EnterAttract()
	{
		DebugUtils.LogMessage(MessageFilter.AI, DinosaurType + " EnterAttract");
		// Range with int arguments excludes the upper bound, so AttractMode is 0 or 1.
		mAnimationHandler.SetParameterFloat("AttractMode", UnityEngine.Random.Range(0,2));
		PlayAnimation(PlayerManager.ActionType.Attract);

		_attractLayer = mAnimationHandler.GetLayerIndex("Attract");

		_attractHash = Animator.StringToHash("Attract.Attract");

    // Both gestures feed the same flag. The two handlers must be removed in ExitAttract, or later
    // taps would keep reaching this object after attract ends.
    InputManager.Get().Tap.Single += HandleSingle;
    InputManager.Get().LongTouch.LongTouchStart += HandleSingle;

    mIsClicked = false;
	}
  private bool mIsClicked = false;
  private void HandleSingle(object sender, GestureEventArgs e)
  {
    mIsClicked = true;
  }
	public bool IsAttract()
	{
		return mAttract;
	}

	/// <summary>
	/// The 6 is only a starting value. EnterAttract overwrites it from the Animator before
	/// IsAttractAnimationFinished reads it.
	/// </summary>
	private int _attractLayer = 6;
	private int _attractHash;
	
	/// <summary>
	/// Determines whether this instance's attract animation is finished.
	/// </summary>
	/// <returns><c>true</c> if this instance is attract animation finished; otherwise, <c>false</c>.</returns>
	public bool IsAttractAnimationFinished()
	{
		// Finished once the Attract state on its layer starts blending out.
		if(mAnimationHandler.GetCurrentAnimStateInfo(_attractLayer).nameHash == _attractHash && mAnimationHandler.IsInTransition(_attractLayer))
		{
			return true;
		}
		// A tap, a long touch or any steering input cuts the attract short. Firing the trigger
		// again is what drives the animator out of the attract state.
		if( mIsClicked || DeltaDirection != 0 )
		{
			PlayAnimation(PlayerManager.ActionType.Attract);
			return true;
		}

		// Also finished when the layer is neither in Attract nor blending, for example when the
		// state was never entered or has already ended.
		if(mAnimationHandler.GetCurrentAnimStateInfo(_attractLayer).nameHash != _attractHash && !mAnimationHandler.IsInTransition(_attractLayer))
		{
			return true;
		}
		
		
		return false;
	}
	
	/// <summary>
	/// Updates the attract mode.
	/// </summary>
	public void UpdateAttractMode()
	{
		mNurturingHandler.DecreaseAllNurturyValuesBy( PlayerManager.ActionType.Idle );
	}
	/// <summary>
	/// Called when the player behaviour exits the attract state.
	/// Stops listening for taps.
	/// </summary>
	public void ExitAttract()
	{
		DebugUtils.LogMessage(MessageFilter.AI, DinosaurType + " ExitAttract");
		
		mAttract = false;

    InputManager.Get().Tap.Single -= HandleSingle;
    InputManager.Get().LongTouch.LongTouchStart -= HandleSingle;
    mIsClicked = false;
	}
	#endregion

	#region Slide

	/// <summary>
	/// Enables the slide.
	/// </summary>
	public void EnableSlide()
	{
		mIsSliding = true;
	}

	/// <summary>
	/// Disables the slide.
	/// </summary>
	/// <param name="position">Position.</param>
	public void DisableSlide(Vector3 position)
	{
		mIsSliding = false;
		mNavigationHandler.WarpNavMeshAgentPosition(position);
	}

	public bool IsSlide()
	{
		return mIsSliding;
	}

	/// <summary>
	/// Called by the state machine to initialise the slide state.
	/// </summary>
	public void EnterSlide()
	{
		DebugUtils.LogMessage(MessageFilter.AI,DinosaurType + " EnterSlide");
		SetBehaviorMove(false);
	}

	/// <summary>
	/// Called by the state machine to update the slide state. This is true when a dinosaur is sliding on the water!
	/// </summary>
	public void UpdateSlide()
	{

	}


	/// <summary>
	/// Called by the state machine to exit the slide state. This is true when a dinosaur has stopped sliding on the water!
	/// </summary>
	public void ExitSlide()
	{
		DebugUtils.LogMessage(MessageFilter.AI, DinosaurType + " ExitSlide");
	}

	
	#endregion

	#region Petting

	/// <summary>
	/// Called by the state machine to initialise the petting state.
	/// </summary>
	public void EnterPetting()
	{
		DebugUtils.LogMessage(MessageFilter.AI,DinosaurType + " EnterPetting");

		SetBehaviorMove(false);
		PlayAnimation(PlayerManager.ActionType.IsPaddock);
		HideGUIAttract();
	}
	
	/// <summary>
	/// Called by the state machine to update the petting state.
	/// </summary>
	public void UpdatePetting()
	{
		
	}

	/// <summary>
	/// Called by the state machine to exit the petting state.
	/// </summary>
	public void ExitPetting()
	{
		DebugUtils.LogMessage(MessageFilter.AI, DinosaurType + " ExitPetting");		
	}
	#endregion

	#region Flee

	public void UpdateWalkableMask()
	{
		if (NavigationManager.Get.MainlandIsLocked)
		{
			// While the mainland is locked, only the restricted mask is walkable.
			GetNavMeshAgent().walkableMask = NavigationManager.Get.NavMeshFreemiumMask;
		}
		else
		{
			GetNavMeshAgent().walkableMask = NavigationManager.Get.NavMeshWalkableMask;
		}
	}

	public void AboutTurn(bool bAboutTurn)
	{
		mAboutTurn = bAboutTurn;
	}

	public bool IsAboutTurn()
	{
		return mAboutTurn;
	}

	public void EnterAboutTurn()
	{
		DebugUtils.LogMessage(MessageFilter.AI, DinosaurType + " EnterAboutTurn");

		mFleeHash = Animator.StringToHash("Base Layer.Flee");
		mTurnAboutHash = Animator.StringToHash("BaseLayer.TurnAbout");
		mAboutTurn = false;

		// Rounds a random 0 to 1 into 0 or 1, choosing one of two turn directions.
		mAnimationHandler.SetParameterFloat("AboutTurnDirection", Mathf.RoundToInt(UnityEngine.Random.Range(0f, 1f)));
		PlayAnimation(PlayerManager.ActionType.AboutTurn);
	}

	public bool IsAboutTurnAnimationFinished()
	{
		if (mAnimationHandler.IsInTransition(0))
		{
			// The turn counts as finished as soon as the base layer starts blending into Flee.
			if (mAnimationHandler.GetNextAnimStateInfo(0).nameHash == mFleeHash)
			{
				return true;
			}
		}
		return false;
	}

	public void ExitAboutTurn()
	{
		DebugUtils.LogMessage(MessageFilter.AI, DinosaurType + " ExitAboutTurn");

		// The dino is turned to face the reverse of its current facing so the flee starts away
		// from what it turned from.
		Vector3 backwards = GetForwardVector() * -1.0f;
		SetRotation(Quaternion.LookRotation(backwards));

		mNavigationHandler.enabled = true;
		mNavigationHandler.SetControlMethod(eControlSystem.eFlee);
	}

	public bool IsFleeTimerExpired()
	{
		// Flee lasts mFleeLength, 10 seconds of game time counted in UpdateDinoFleeState.
		if (mFleeTimer >= mFleeLength)
		{
			return true;
		}
		return false;
	}

	public void EnterDinoFleeState()
	{
		DebugUtils.Log("EnterDinoFleeState");

		mNavigationHandler.NavMeshAgentEnabled = true;
		CameraManager.Get().SetCameraMode(CameraMode.FreeSteadyCamera);
		SparkleMotion.Get().enabled = false;
		SparkleMotion.Get().bHide = true;
		mFleeTimer = 0.0f;
	}

	public void UpdateDinoFleeState()
	{
		DebugUtils.Log("UpdateDinoFleeState");

		mFleeTimer += Time.deltaTime;
	}

	public void ExitDinoFleeState()
	{
		DebugUtils.Log("ExitDinoFleeState");

		mAnimationHandler.SetTrigger(PlayerManager.ActionType.StopFleeing);
		SparkleMotion.Get().enabled = true;
		SparkleMotion.Get().bHide = false;
		CameraManager.Get().SetCameraMode(CameraManager.Get().DefaultCameraMode);
	}

	#endregion

	#region Non Controlled	

	/// <summary>
	/// Releases control, unregisters and resets navigation, and clears steering. Every state that
	/// freezes the dino goes through this method.
	/// </summary>
	private void StopPlayer()
	{
		ReleaseControlSystem();
		mNavigationHandler.UnregisterHandler();
		mNavigationHandler.ResetNavigation();
		DeltaDirection = 0.0f;
	}
   


	#endregion

	#region Pickup

	protected PickupProp mPickupProp;

	protected DinoAnimationHandler mAnimationHandler;
 
	private Vector3 xPickupTargetPosition = Vector3.zero;

  private GUIAttractHandler mGUIAttract;
	
	private Collider mSelectedPickupGameObject;
	private List<Transform> mPictureTargets;
	private StorybookEntryMetaData mPictureMetaData;
	private string mCaption;
  public void SetSelectedPickUpObject( Collider xCol )
  {
    mSelectedPickupGameObject = xCol;
  }

	/// <summary>
	/// Cache the pick up objects that are currently walked over or being collided with. 
	/// </summary>
	
	public List<Collider> mCurrentlyCollidingList = new List<Collider>();
	
	/// <summary>
	/// Gets the NavMeshAgent of The current navigation system.
	/// </summary>
	/// <returns>The nav mesh agent.</returns>
	public NavMeshAgent GetNavMeshAgent()
	{
		return mNavigationHandler.GetNavMeshAgent();
	}

	/// <summary>
	/// Determines what to do with a pickup once it is collided with.
	/// </summary>
	/// <param name="xPickupObject">X pickup object.</param>
	/// <param name="other">Other.</param>
	public void HandlePickUpObject(GameObject xPickupObject, Collider other)
	{
		DebugUtils.Log("HandlePickUpObject " + xPickupObject.name);
		// Only the current player dino handles pickups.
		if( PlayerManager.Get().PlayerBehavior != this ) {
			return;
		}

		Pickup pickup = xPickupObject.GetComponent<Pickup>();
		if( pickup != null ) {
			ProccessPickUp( xPickupObject,  other );
		}
		else {
			ProccessPickUpProp( xPickupObject,  other );
		}
	}

	private void ProccessPickUpProp( GameObject xPickupObject, Collider other )
	{
		// Props react only to the collider that was tapped. A mismatch leaves the earlier
		// selection in place.
		if( other != mSelectedPickupGameObject )
		{
			return;
		}

		mSelectedPickupGameObject = null;	
		
		PickupProp prop = xPickupObject.GetComponent<PickupProp>();
		// A prop that is already playing returns control to the player instead of starting a
		// second interaction.
		if( prop != null && !prop.IsAnimating() ) {
			
			mPickupProp = prop;
			OnArrivedAtPickupProp();
		}
		else { // return control to the player.
			ResumeControl();
		}	
	}

	private void ProccessPickUp( GameObject xPickupObject, Collider other )
	{
		Pickup pickup = xPickupObject.GetComponent<Pickup>();
		// Items that must be targeted only react when they are the collider the player tapped.
		// Walking into them by chance does nothing.
		if( pickup.MustBeTargetted )
		{
			if( other != mSelectedPickupGameObject )
			{
				return;
			}
			
			mSelectedPickupGameObject = null;	
		}
		
		InventoryItem tItem = pickup.mInventoryItem;

		// Latch marks an item already being handled during this overlap. It is cleared in
		// ProcessOnTriggerExit, so re-entering a trigger without leaving it does not replay the
		// action.
		if (tItem.Latch)
		{
			bArrivedAtPickup = true;
			NopState = true;
			return;
		}
		else
		{
			tItem.Latch = true;
		}
			
		mPictureTargets = new List<Transform>();
		mPictureTargets.Add(xPickupObject.transform);

		mPictureMetaData = new StorybookEntryMetaData();
		mCaption = string.Empty;

		StorybookTextData storybookTextData = xPickupObject.GetComponent<StorybookTextData>();

		if (storybookTextData != null)
		{
			mCaption = storybookTextData.GetGameEventCaption();

			mPictureMetaData.StorybookEvent = storybookTextData.StorybookEvent;
			mPictureMetaData.StorybookItem = storybookTextData.StorybookItem;

			mPictureMetaData.Gender = DinoGender;

			mPictureMetaData.Name = DinoName;
		}



		switch( tItem.meInventoryType ) 
		{
		case eInteractionType.eMeat:
			//meat is carnivorous food
			if( NutritionType == PlayerManager.NutritionType.Vegetarian ) { //if this dinosaur is herbiverous, show wrong food hint
				TutorialUIManager.Get().TriggerTutorialEvent(TutorialUIManager.Events.WrongFood);
				WrongFoodScreenshot();
			}
			
			// Refused if the food does not suit the diet, the food is used up or the dino is not
			// hungry. Cheat mode skips all three checks.
			if( NutritionType == PlayerManager.NutritionType.Vegetarian || mFoodPickUpHandler.IsFoodFinished || PlayerManager.sCurrentDinoFeelings != PlayerManager.NurturingType.Hunger ) {
				if( !PlayerManager.Get().NurturingCheatMode ) {
					if( PlayerManager.sCurrentDinoFeelings != PlayerManager.NurturingType.Hunger ) {
						TutorialUIManager.Get().TriggerTutorialEvent(TutorialUIManager.Events.NotHungry);
					}
					NopState = true;
					bArrivedAtPickup = true;
					return;
				}
			}

      OnArrivedAtFood();
      break;
    case eInteractionType.eGrass:
      //grass is herbivorous food
      if (NutritionType == PlayerManager.NutritionType.Carnivorous)
      { //if this dinosaur is carnivorous, show wrong food hint
				TutorialUIManager.Get().TriggerTutorialEvent(TutorialUIManager.Events.WrongFood);
				WrongFoodScreenshot();
      }

			if( NutritionType == PlayerManager.NutritionType.Carnivorous || mFoodPickUpHandler.IsFoodFinished || PlayerManager.sCurrentDinoFeelings != PlayerManager.NurturingType.Hunger ) {
				if( !PlayerManager.Get().NurturingCheatMode ) {
					if( PlayerManager.sCurrentDinoFeelings != PlayerManager.NurturingType.Hunger ) {
						TutorialUIManager.Get().TriggerTutorialEvent(TutorialUIManager.Events.NotHungry);
					}
					NopState = true;
					bArrivedAtPickup = true;
					return;
				}
			}

      OnArrivedAtFood();
      break;
    // Berries fall through to the fossil case and play the pickup's own animation, with no eating
    // and no achievement increment.
    case eInteractionType.eBerries:
		case eInteractionType.eFossil:
			//fossil is an event - the dinosaur stops & runs the fossil animation, no food-eating animation
      bArrivedAtPickup = true;
			pickup.BeginAnimation();

			return;
		case eInteractionType.eMom:
			// A parent of another kind triggers recoil through OnArrivedAtAdult.
			if( pickup.DinosaurType != DinosaurType ) 
			{
        TutorialUIManager.Get().TriggerTutorialEvent(TutorialUIManager.Events.WrongParent);
        OnArrivedAtAdult();
        return;
      }
      else if (pickup.DinosaurType == DinosaurType && PlayerManager.sCurrentDinoFeelings != PlayerManager.NurturingType.Love && !PlayerManager.Get().NurturingCheatMode)
      {
        LoveWithFriend = true;
				bArrivedAtPickup = true;
				return;
      } else {
        OnArrivedAtLove();
      }
			break;
		case eInteractionType.eMineral:
			//mineral is an event - the dinosaur stops & runs the fossil animation, no food-eating animation
      bArrivedAtPickup = true;
			pickup.BeginAnimation();

			return;
		case eInteractionType.eWater:
			// Water that is not wanted just stops the route, with no nope animation, unlike food
			// and nests.
			if( PlayerManager.sCurrentDinoFeelings != PlayerManager.NurturingType.Thirst && !PlayerManager.Get().NurturingCheatMode ) {
				bArrivedAtPickup = true;
				return;
			}

      OnArrivedAtWater();
			break;
		case eInteractionType.eNest:
			if( PlayerManager.sCurrentDinoFeelings != PlayerManager.NurturingType.Tired && !PlayerManager.Get().NurturingCheatMode ) {
				NopState = true;
				bArrivedAtPickup = true;
				return;
			}
      OnArrivedAtNest();
			break;
		default:
			break;
		}

		// Only cases that break out of the switch reach this increment. Every refusal and every
		// animated pickup returns earlier.
		AchievementManager.Get.IncrementInteractionAchievement(pickup.mInventoryItem.meInventoryType.ToString(), 1);
	}

	private void WrongFoodScreenshot()
	{
		List<Transform> pictureTargets = new List<Transform>();
		StorybookEntryMetaData foodScreenshotMetadata = new StorybookEntryMetaData();
		
		string screenshotCaption = "Tried to eat the wrong kind of food";
		
		foodScreenshotMetadata.StorybookEvent = eStorybookEvent.eInteract;
		foodScreenshotMetadata.StorybookItem  = eInteractionType.eWrongFood;
		
		StorybookManager.Get.TakeScreenShot(screenshotCaption, 0.0f, pictureTargets, foodScreenshotMetadata, true, false);
	}

	private void OnTriggerEnter(Collider other)
	{

		PaddockHandler paddock = other.GetComponent<PaddockHandler>();
		// Only the paddock of this dino's own kind counts as inside, and only once a home paddock
		// is known.
		if (_myPaddock != null && paddock != null && paddock.ID.DinosaurType == DinosaurType)
		{
			mIsInsidePaddock = true;
		}

		// The first paddock entered becomes the home paddock, whatever its kind.
		if (_myPaddock == null && paddock != null)
		{
			_myPaddock = paddock.transform;
		}

    // Unity can report the same collider more than once, so a duplicate is dropped before any
    // processing.
    if (mCurrentlyCollidingList.Contains(other)) {
      return;
    }

    // Remove all currently missing colliders that could have been collided with in the past.
    for (int index = mCurrentlyCollidingList.Count - 1; index > -1; --index) {
      if (mCurrentlyCollidingList[index] == null) {
        mCurrentlyCollidingList.RemoveAt(index);
      }
    }

    mCurrentlyCollidingList.Add( other );

    ProcessOnTriggerEnter(other);
  }

  public void ProcessOnTriggerEnter(Collider other)
  {
    // NPCs do not interact with pickups, friends, boats or boneyards.
    if (IsNPC) {
      return;
    }

		if (other == null) {
			return;
		}

    // Layer 8 colliders never start an interaction.
    if (other.gameObject.layer == 8){
      return;
    }

    BugBehavior tBug = other.GetComponent<BugBehavior>();

    if (tBug != null) {
      return;
    }

    DinoBehavior tDino = other.gameObject.GetComponent<DinoBehavior>();
    // A friend only greets NPCs that have not met the player yet and are not racing.
    if (tDino != null && tDino.IsNPC && !tDino.IsDinoMeetAFriend && !tDino.IsAIRaceDriver()) {
      OnArrivedAtFriend(tDino);

      return;
    }

    if (other.gameObject.tag == "MainCamera") {
      return;
    }

		if (other.gameObject.tag == "BoatStation")
		{
			// The station trigger is mapped to the closest boat. The ride only starts if that boat
			// is free.
			mCurrentBoatBehavior = BoatManager.Get.ClosestBoatToPosition(other.gameObject.transform.position);
		
			if (!mCurrentBoatBehavior.IsOccupied)
        {
          OnArrivedAtBoat();
        }
			
			return;
		}
    
    // Cleared before the check so leaving one boneyard and touching anything else ends the
    // boneyard interaction.
    mIsBoneyard = false;

    mBoneyard = other.gameObject.GetComponent<BoneyardObject>();
    if (mBoneyard != null) {
      mIsBoneyard = true;
      return;
    }

		if (other.transform.parent == null) {
			return;
		}

		GameObject tGameObject = other.transform.parent.gameObject;

		if (tGameObject == null) {
			return;
		}

		// Pickups keep their trigger on a child. The parent object is what carries the Pickup or
		// PickupProp.
		HandlePickUpObject(tGameObject, other);
	}

	private void OnTriggerExit(Collider other)
	{
    ProcessOnTriggerExit(other);
  }

  public void ProcessOnTriggerExit(Collider other)
  {
		if (other == null) {
			return;
		}

		PaddockHandler paddock = other.GetComponent<PaddockHandler>();
		// Paddock state is updated before the NPC early return, so NPCs also track whether they
		// are inside.
		if (paddock != null && paddock.ID.DinosaurType == DinosaurType)
		{
			mIsInsidePaddock = false;
		}

    if (mCurrentlyCollidingList.Contains(other)) {
      mCurrentlyCollidingList.Remove(other);
    }

    if (IsNPC) {
      return;
    }

		if (other.gameObject.tag == "BoatStation" && !mIsSurfing)
		{
			mIsRiverRide = false;
		}

		if (other.transform.parent == null) {
			return;
		}
		
		GameObject tGO = other.transform.parent.gameObject;

		if (tGO == null) {
			return;
		}

		Pickup pickup = tGO.GetComponent<Pickup>();

		if (pickup != null) {
			InventoryItem tItem = pickup.mInventoryItem;
			// Releases the latch so the item can be used again on the next entry.
			tItem.Latch = false;
		}

		// Drinking continues while any water collider is still overlapped. It only ends once the
		// last one has been left.
		if (DrinkBehavior) {
			bool found = false;
			for(int i = 0; i < mCurrentlyCollidingList.Count; ++i) {
				if (mCurrentlyCollidingList[i] == null || mCurrentlyCollidingList[i].transform.parent == null) {
					continue;
				}

				GameObject tGO1 = mCurrentlyCollidingList[i].transform.parent.gameObject;
				if (tGO1 != null) {
					Pickup tPickup = tGO1.GetComponent<Pickup>();
					if (tPickup != null) {
						if (tPickup.mInventoryItem.meInventoryType == eInteractionType.eWater) {
							found = true;
						}
					}
				}
			}
			if (!found) {
				DrinkBehavior = false;
			}
		}
	}

    // Can be overriden if required.
    protected override void OnDisable()
    {
        // Releases the control system so a disabled dino does not keep receiving input.
        base.OnDisable();
        ReleaseControlSystem();
    }

	#endregion 

	#region "Animation Event"

	/// <summary>
	/// Called during an interaction animation.
	/// </summary>
	protected void OnInteractionAnimEvent()
	{   
    DebugUtils.Log("InteractionEvent");

    // A boneyard takes priority over any stored prop. The prop stays stored until a later event.
    if (mIsBoneyard && mBoneyard != null) {
      mBoneyard.PlaySound();
      AchievementManager.Get.IncrementInteractionAchievement("eBoneYard", 1);
      return;
    }

    if( mPickupProp == null ) {
			return;
		}
	
		StorybookCameraTarget cameraTarget = GetComponent<StorybookCameraTarget>();
		
		List<Transform> pictureTargets = new List<Transform>();
		pictureTargets.Add(mPickupProp.transform);
		pictureTargets.Add(cameraTarget.TailTarget);

		string pickupPopCaption = string.Empty;
		StorybookEntryMetaData pickupPopMetadata = new StorybookEntryMetaData();

		StorybookTextData storybookTextData = mPickupProp.GetComponent<StorybookTextData>();
		if (storybookTextData != null)
		{
			pickupPopMetadata.StorybookEvent = storybookTextData.StorybookEvent;
			pickupPopMetadata.StorybookItem = storybookTextData.StorybookItem;
			
			pickupPopMetadata.Gender = DinoGender;
			
			pickupPopMetadata.Name = DinoName;
			pickupPopCaption = storybookTextData.GetGameEventCaption();
		}

		StorybookManager.Get.TakeScreenShot(pickupPopCaption, Random.Range(0.0f, 1.0f), pictureTargets, pickupPopMetadata, false, false);

		// Cleared so the same event cannot snapshot the prop twice.
		mPickupProp = null;
	}

	private bool mSlapping = false;
	public void OnStartSlap()
	{
		mSlapping = true;
	}

	public void OnStopSlap()
	{
		mSlapping = false;
	}

	#endregion

	#region Control_System
    
    // Claims control of the player.
    protected void ClaimControlSystem()
    {
		// The player takes back its own control preset. A racing NPC gets race controls pointed
		// from the race origin to the first waypoint.
		if( PlayerManager.Get().PlayerBehavior == this ) {
			mNavigationHandler.SetControlPreset( mNavigationHandler.GetControlSystemPreset(), mNavigationHandler.mCurrentControlSystemPresetInverted );
		}
		else if(IsAIRaceDriver())
		{
			mNavigationHandler.SetControlMethod( eControlSystem.eRaceDriver );
			
			if(mNavigationHandler.GetControlSystem().GetSystemType() == eControlSystem.eRaceDriver)
			{
    		RaceDriverControls raceDriver = (RaceDriverControls)mNavigationHandler.GetControlSystem();
    		
    		if(raceDriver != null)
    		{
				RaceManager raceManager = ChaseManager.Get().GetCurrentRaceManager();
				raceDriver.mRaceManager = raceManager;
				raceDriver.SetFollowBehaviour( PlayerManager.Get().PlayerBehavior );
				// Start heading is the normalised vector from the race origin to waypoint 0.
				// Facing and steering both use it, so the racer starts lined up with the course.
				Vector3 forwardVector = raceManager.mWaypointManager.GetWaypoint(0).transform.position - raceManager.mRaceOrigin.transform.position;
				forwardVector.Normalize();
				raceDriver.SetDirection( forwardVector );
				Quaternion rot = Quaternion.LookRotation( forwardVector );
				SetRotation( rot );
    		}
			}
		}
    }
	
	protected void ReleaseControlSystem()
    {
        mNavigationHandler.UnregisterHandler();
    }
    
    public void HandleDouble()
    {
		// A double tap only ends drinking. It is ignored in every other state.
		if( !DrinkBehavior ) {
			return;
		}
		
		StopBehavior = true; 
    }
    
    public bool IsValidMove()
    {
      if (PlayerManager.Get().PlayerBehavior != this) {
        return false;
      }

      if ( !mNavigationHandler.NavMeshAgentEnabled ) {
        return false;
      }

      return true;
    }
    
    protected void OnInteractionAnimBegin()
    {
        if( mPickupProp == null ) {
            return;
        }
        
        mPickupProp.BeginAnimation();
    }
    
    #endregion
    
    public string CancelIdleSound1;
    public string CancelIdleSound2;

    private void OnDrawGizmos()
    {
			Gizmos.color = Color.yellow;
			Gizmos.DrawSphere( xPickupTargetPosition, 0.1f);

        Gizmos.color = Color.red;
        Gizmos.DrawSphere(TargettingPosGizmo, 0.25f);

        Gizmos.color = Color.cyan;
        Gizmos.DrawLine(transform.position + GetUpVector() * 0.25f, transform.position + TargettingVecGizmo + GetUpVector() * 0.25f);
    }

    #region Read_Only

    public bool CanGoToPaddock()
    {
        return !mIsSurfing;
    }
    
    public Vector3 TargettingPosGizmo = Vector3.zero;
    
    public Vector3 TargettingVecGizmo = Vector3.zero;
    
    /// <summary>
    /// When a pickup is initiated this will return the target position, 
    /// where the target is determined by the pickup that was touched and the direction of the touch.
    /// </summary>
    /// <returns><c>true</c>, if there was a pickup touched, <c>false</c> otherwise.</returns>
    /// <param name="ray">Ray.</param>
    /// <param name="xRetVal">X ret value.</param>
    public bool PickupTouchInitiated(Ray ray, out Vector3 xRetVal)
    {
      // Cleared first so a touch that hits no pickup leaves no earlier selection behind for the
      // trigger handlers.
      mSelectedPickupGameObject = null;
        
      float shortestDistance				= float.MaxValue;
      Collider closestValidCollider = null;
      string closestValidPickupID = "";

      xRetVal								= Vector3.zero;

      RaycastHit xHitPoint = new RaycastHit();
        
      RaycastHit[] mResults = Physics.RaycastAll(ray);
      
      foreach (RaycastHit tResult in mResults)
      {
        if(tResult.collider != null)// there might be multiple and some might not have a collider
        {
          bool needToSkip = false;
          // Colliders the dino is already overlapping are ignored, so tapping an item it is
          // standing in does not route to it again.
          foreach(Collider t in mCurrentlyCollidingList)
          {
            if( t == tResult.collider )
            {
              needToSkip = true;
            }
          }
          if( needToSkip )
          {
            continue;
          }

          Transform tTransform = tResult.collider.transform.parent;
            
          if(tTransform != null)
          {
            FoodPickUpHandler tFood = tTransform.gameObject.GetComponent<FoodPickUpHandler>();
            if (tFood != null)
            {
              // The food handler is remembered from any touched hit whose parent has one, even
              // when that hit does not end up the closest.
              mFoodPickUpHandler = tFood;
            }

            Collider tCollider = null;
            string tPickupID = "";

            PickupProp prop = tTransform.gameObject.GetComponent<PickupProp>();
            if( prop != null ) {
                        
              tCollider = tResult.collider;
            }
            else {
              Pickup pickup = tTransform.gameObject.GetComponent<Pickup>();
              if(pickup != null )
              {
                tCollider = tResult.collider;
                tPickupID = pickup.NurturingPickUpID;
              }
            }

            // Every hit with a parent competes on distance, not only pickups. If the nearest hit
            // is scenery, the collider stays null and ProcessPickup returns false.
            if(tResult.distance < shortestDistance)
            {
              closestValidPickupID = tPickupID;
              shortestDistance = tResult.distance;
              closestValidCollider = tCollider;
              xHitPoint = tResult;

              if (tCollider != null) {
                // A pickup hit becomes 0.1 closer than it really is, so a pickup at 5.05 still
                // wins over scenery at 5.0 along the same ray.
                shortestDistance -= 0.1f;
              }
            }
          } 
        }
      }    
      
      return ProcessPickup( closestValidCollider, closestValidPickupID, xHitPoint.point, out xRetVal );
    }

    public bool ProcessPickup( Collider xClosestValidCollider, string xClosestValidPickupID, Vector3 xActualHitPoint, out Vector3 xRetVal )
    {
      xRetVal							=Vector3.zero;
      if(xClosestValidCollider != null)
      {
        mCurrentPickUpID = xClosestValidPickupID;
        // Water is routed to the nearest point on its bounds, with no nav mesh check and no
        // distance limit.
        if (mCurrentPickUpID == "Water")
        {
         	DebugUtils.LogMessage(MessageFilter.Dralavan, "Routing you to " + xClosestValidCollider.gameObject.name);
          xRetVal = xClosestValidCollider.ClosestPointOnBounds(xActualHitPoint);
          
          return true;
        }
        else
        {
            CapsuleCollider tCollider = GetComponent<CapsuleCollider>();
	
            //this could be a CharacterController, make sure it is a Capsule Collider first
            if(tCollider != null)
            {
            Vector3 pointTowardsPlayer;
            Vector3 tOppositeVector = transform.position - xClosestValidCollider.transform.position;
            tOppositeVector.Normalize();
            // The target sits 0.8 of the dino's capsule radius from the pickup centre, on the
            // player's side. Example: a radius of 1.0 places it 0.8 from the pickup.
            pointTowardsPlayer = xClosestValidCollider.transform.position + tOppositeVector * (tCollider.radius * 0.8f);
      
            NavMeshHit xHit;
      
                // The target is snapped to the nav mesh within 1 unit across all areas. If no mesh
                // is found there, the touch is rejected.
                if (NavMesh.SamplePosition(pointTowardsPlayer, out xHit, 1f, -1))
                {
                  xPickupTargetPosition = xHit.position;
                  
                  float tDistToCollider = Vector3.Distance( xHit.position, xClosestValidCollider.transform.position );
                  DebugUtils.LogMessage(MessageFilter.Dralavan, "Distance from NavHit to collider = " + tDistToCollider );

                  // The snapped point is accepted only if it is still within one capsule radius of
                  // the pickup. A point pushed farther away would leave the dino unable to reach
                  // the trigger.
                  if( tDistToCollider < tCollider.radius ) {
                    DebugUtils.Log("Routing you to " + xClosestValidCollider.gameObject.name );
                    
                    Vector3 tDir = (xHit.position - transform.position).normalized;
                    
                    float dotProduct = Vector3.Dot(GetForwardVector(), tDir);
                    
                    if (dotProduct > 0)
                    {
                        DebugUtils.Log("InFront");
                    }
                    else
                    {
                        DebugUtils.Log("Behind");
                    }
                    
                    xRetVal = xHit.position;
                    return true;
                  }
                }
            }
        }
      }
      
      return false;
    }
    

    public Vector3 GenerateTargetPostion( Transform target, float range )
    {
      Vector3 mTowardsTarget;
      
      Vector3 direction 			= (target.transform.position - transform.position);
      direction.Normalize();
      // Backs off range units from the target toward this dino. The navigation raycast then stops
      // at the first nav mesh edge on the way.
      mTowardsTarget		 			= target.transform.position + direction * -1 * range;
      
      NavMeshHit xHit;
      mNavigationHandler.GetNavMeshAgent().Raycast( mTowardsTarget, out xHit );
      
      return xHit.position;
    }

    #endregion
		
		#region Align_with_Terrain
		public Quaternion GetRotation()
		{
			if (mAlignNavMesh != null)
			{
				return mAlignNavMesh.transform.rotation;
			}
			
			return Quaternion.identity;
		}
		
		public void SetRotation(Quaternion xQuat)
		{
			if (mAlignNavMesh == null)
			{
				Debug.LogError("mAlignNaveMesh is NULL!");
				return;
			}

			mAlignNavMesh.transform.rotation = xQuat;
			ControlSystem tControlSystem = mNavigationHandler.GetControlSystem();
			if (tControlSystem != null)
			{
				tControlSystem.SetDirection(mAlignNavMesh.transform.forward);
			}
		}
		
		private void UpdateAnimationSpeed()
		{
			ControlSystem tSys = mNavigationHandler.GetControlSystem();
			
			if (tSys == null)
			{
				return;
			}
			
			Animator mAnimator = gameObject.GetComponent<Animator>();
			if (mAnimator == null)
			{
				DebugUtils.LogMessage("NULL ANIMATOR!");
			}
		}
		
		public Vector3 GetForwardVector()
		{
			if (mAlignNavMesh != null)
			{
				return mAlignNavMesh.transform.forward;
			}
			
			return Vector3.zero;
		}

		public Vector3 GetRightVector()
		{
			if (mAlignNavMesh != null)
			{
				return mAlignNavMesh.transform.right;
			}
			
			return Vector3.zero;
		}

		public Vector3 GetUpVector()
		{
			if (mAlignNavMesh != null)
			{
				return mAlignNavMesh.transform.up;
			}
			
			return Vector3.zero;
		}
		
		public Transform GetAlignedTransform()
		{
			if (mAlignNavMesh != null)
			{
				return mAlignNavMesh.transform;
			}
			return transform;
		}
	
    #endregion
    
		#region Triggered Events Handler
		
		public void ResumeControl()
		{
				
			// Only the tap, hold and run preset is reapplied. Other presets are left as they are.
			if( mNavigationHandler.GetControlSystemPreset() == eControlSystem_Preset.TapHoldAndRun ) {
				mNavigationHandler.SetControlPreset( eControlSystem_Preset.TapHoldAndRun, mNavigationHandler.mCurrentControlSystemPresetInverted );
			}
		}


		public void OnArrivedAtNope()
		{
			SetBehaviorMove( false );
			NopState = true;
			bArrivedAtPickup = true;
		}

		public void OnArrivedAtPickupProp()
		{
			if( mNavigationHandler.GetCurrentControlSystem() == eControlSystem.eRouteToResource ) {
				bArrivedAtPickup = true;
			}

			if( mPickupProp != null )
			{
				
				SetInteract();
			}
			
			DebugUtils.LogMessage(MessageFilter.Dralavan, "Arrived at pickup");
		}


		public void OnArrivedAtFood() 
		{
			if( mNavigationHandler.GetCurrentControlSystem() == eControlSystem.eRouteToResource ) {
				bArrivedAtPickup = true;
			}

			EatBehavior			 	= true;

      StorybookCameraTarget cameraTarget = GetComponent<StorybookCameraTarget>();
      // Adds the head to the targets built in ProccessPickUp. Both must run in that order for the
      // list to exist.
      mPictureTargets.Add(cameraTarget.HeadTarget);

			StorybookManager.Get.TakeScreenShot(mCaption, Random.Range(0.75f, 1.5f), mPictureTargets, mPictureMetaData, true, false);
			
			AchievementManager.Get.IncrementInteractionAchievement("eEat",1  );
		}

		public void OnArrivedAtAdult()
		{
			if( mNavigationHandler.GetCurrentControlSystem() == eControlSystem.eRouteToResource ) {
				bArrivedAtPickup = true;
			}

			mIsRecoil				= true;
		}

		public void OnArrivedAtLove()
		{
			if( mNavigationHandler.GetCurrentControlSystem() == eControlSystem.eRouteToResource ) {
				bArrivedAtPickup = true;
			}

			LoveBehavior = true;

      MusicManager.Get().PlaySting();

      StorybookCameraTarget cameraTarget = GetComponent<StorybookCameraTarget>();

      mPictureTargets.Add(cameraTarget.HeadTarget);
      StorybookManager.Get.TakeScreenShot(mCaption, Random.Range(0.75f, 1.5f), mPictureTargets, mPictureMetaData, true, false);
		}

		public void OnArrivedAtWater()
		{		
			StopPlayer();
			DrinkBehavior		 = true;

      StorybookCameraTarget cameraTarget = GetComponent<StorybookCameraTarget>();

      // Unlike food and love, the storybook targets are cleared first, so the water shot frames
      // only the head.
      mPictureTargets.Clear();
      mPictureTargets.Add(cameraTarget.HeadTarget);
      StorybookManager.Get.TakeScreenShot(mCaption, Random.Range(0.75f, 1.5f), mPictureTargets, mPictureMetaData, true, false);
		}
 
		public void OnArrivedAtNest()
		{
			if( mNavigationHandler.GetCurrentControlSystem() == eControlSystem.eRouteToResource ) {
				bArrivedAtPickup = true;
			}

			NightTimeController.Get.PlayBedTimeCutscene();
		}
		
		public void OnArrivedAtBoat()
		{
			mIsRiverRide = true;
		}

		public void OnArrivedAtFriend(DinoBehavior dino)
		{
			// The friend is also set to love, so both dinos play the love animation together.
			LoveWithFriend = true;
			SetBehaviorMove( false );

			// Marks the NPC so the same friend is not greeted again. Control stays locked until
			// the love state exits.
			dino.IsDinoMeetAFriend = true;

			bArrivedAtPickup = true;

			dino.LoveBehavior = true;

			_lastFriendTransform = dino.transform;
			ControlSystem.IsControlLocked = true;
		}
		#endregion
		
		/// <summary>
		/// Left empty, so reaching the idle threshold only starts the animated attract.
		/// </summary>
		private void TriggerGUIAttract()
        {
        }

		private void TriggerAnimAttract()
		{
			mAttract = true;
			mIdleTimer = 0.0f;
		}
		
		private void HideGUIAttract()
        {
          if (mGUIAttract.mSequenceActive) {
            mGUIAttract.HideSequence();
          }
		}
		
		
		protected List<SkinnedMeshRenderer> mBodyMeshList = new List<SkinnedMeshRenderer>();
		
		public void SetReceiveShadows(bool b)
		{
			foreach(SkinnedMeshRenderer mesh in mBodyMeshList)
			{
				mesh.receiveShadows = b;
			}
		}
    
    public List<SkinnedMeshRenderer> GetBodyMeshList()
    {
      return mBodyMeshList;
    }
    
    #region 
    
    public void ResetNurturingValues()
    {
      // Fills all four nurturing values to 100.
      mNurturingHandler.SetNurturyValueByType( "Mom", 100 );
      mNurturingHandler.SetNurturyValueByType( "Water", 100 );
      mNurturingHandler.SetNurturyValueByType( "Nest", 100 );
      mNurturingHandler.SetNurturyValueByType( "Meat", 100 );
    }
    
		#endregion
}
