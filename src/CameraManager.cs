/*
 * Runs the scene's cameras. It holds one instance of each camera controller, and a CameraMode
 * value picks which one becomes the current CameraParameters and is updated every LateUpdate.
 * SetCameraMode tears down the old mode, records earlier modes for RevertBackToLastCameraMode,
 * then initialises the new controller with the main camera and the player. It also saves and
 * restores sets of enabled cameras, drives a zoom transition object found at Awake, and shows the
 * current mode's name on an optional label. ControlSystem, in the same file, is an abstract
 * movement-control base that tracks max speed, a decaying boost multiplier and a global control
 * lock.
 */
using UnityEngine;
using System.Collections.Generic;

public class CameraManager : CalletorBehaviour
{
	/// <summary>
	/// The controller whose Update runs each LateUpdate. Only EnterNewCameraMode sets it, and modes
	/// that assign no controller leave it unchanged.
	/// </summary>
	private CameraParameters m_currentParameters;
	private CameraMode m_currentCameraMode;
	
	/// <summary>
	/// The mode SceneInit enters, and the one GameManager returns to when it switches to
	/// exploration play.
	/// </summary>
	public CameraMode DefaultCameraMode = CameraMode.ReverseDirectSteadyCameraParameters_3;

	/// <summary>
	/// Set in Awake. Get asserts it is non-null, so callers must not reach Get before this object
	/// has awoken.
	/// </summary>
	private static CameraManager mInstance = null;

	public StandardCameraController standardCamController = new StandardCameraController();
	public StandardFixedRotationCameraController standardFixedRotationCamController = new StandardFixedRotationCameraController();
	public StaticFixedCameraController staticFixedCamController = new StaticFixedCameraController();
	public StaticTrackingCameraController staticTrackingCamController = new StaticTrackingCameraController();
	public RotateAroundController TheRotateAroundController = new RotateAroundController();
	public GUICameraController TheGUICameraController = new GUICameraController();
	
	// Used for cutscenes
	public CutSceneCameraController TheCutsceneCameraController = new CutSceneCameraController();
	
	public FixedNavigatingCameraParameters FixedNavigatingCameraController = new FixedNavigatingCameraParameters();
	public FollowNavigatingCameraParameters FollowNavigatingCameraController = new FollowNavigatingCameraParameters();
	public PaddockCameraController PaddockCameraParameterController = new PaddockCameraController();
	public LookAtFromBoatController lookAtFromBoatController = new LookAtFromBoatController();
	public ReverseDirectCamera reverseDirectControllerCamera_3 = new ReverseDirectCamera();
	public ReverseDirectSteadyCamera reverseDirectSteadyCamera_3 = new ReverseDirectSteadyCamera();
	
	public FreeDirectSteadyCamera invertedDirectSteadyCamera = new FreeDirectSteadyCamera();
	
	public ChaseMiniGameCamera    ChaseGameCamera = new ChaseMiniGameCamera();
	
	public RailCameraParam TheRailCamera = new RailCameraParam();
	
	/// <summary>
	/// Modes saved before mLastCameraMode. Each saving SetCameraMode pushes the old mLastCameraMode
	/// here, and RevertBackToLastCameraMode pops it back, which gives several levels of undo.
	/// </summary>
	private List<CameraMode> mOldCameraModesStack = new List<CameraMode>();
	
	public Transform LookAtTarget;
	
	/// <summary>
	/// Static copy of Camera.main taken in Awake and handed to most controllers when their mode is
	/// entered.
	/// </summary>
	public static Camera MainCamera;
	
	private Camera mUICamera;
	/// <summary>
	/// On first read it finds the object named UICamera and caches that camera. Assigning a value
	/// replaces the cache.
	/// </summary>
	public Camera UICamera { get { if(mUICamera == null) { mUICamera = GameObject.Find( "UICamera" ).camera; } return mUICamera; } set 
	{ 
		mUICamera = value;
	}}
	
    private GameObject m_mainCam;
	
	/// <summary>
	/// Cameras recorded by SaveActiveCameras and switched back on by RestoreSavedCams.
	/// </summary>
	private List<Camera> mActiveCameras = new List<Camera>();
	
	private GTAZoomCameraHandler mGTAZoomHandler;
	
	private UILabel mCurrentCameraLabel;
	
	/// <summary>
	/// The mode RevertBackToLastCameraMode switches to. It starts at the enum's default value.
	/// </summary>
	private CameraMode mLastCameraMode;
	
	public static CameraManager Get()
	{
		DebugUtils.AssertMessage( mInstance != null, "CameraManager being accessed before it is awake!!" );
		return mInstance;
	}
	
	public GameObject MainCam
    {
        get { return m_mainCam; }
    }
	
	public CameraParameters CurrentParameters
	{ get{ return m_currentParameters; } }

	/// <summary>
	/// MainCamera and mInstance are set first so Get works for anything that follows. The zoom
	/// object must exist under the name GTAZoomCamera; otherwise Find returns null and GetComponent
	/// throws. It stays hidden until GTAZoom shows it. The label object is optional.
	/// </summary>
	protected override void Awake() 
    {
		base.Awake();
		
		MainCamera = Camera.main;
		
		mInstance = this;
		
		mGTAZoomHandler = GameObject.Find( "GTAZoomCamera" ).GetComponent<GTAZoomCameraHandler>();
		mGTAZoomHandler.gameObject.SetActive(false);
		
		GameObject go = GameObject.Find( "CurrentCameraLabel" );
		if( go != null )
		{
			mCurrentCameraLabel = go.GetComponent<UILabel>();
		}
	}
	
	/// <summary>
	/// LateUpdate runs after every Update in the frame, so the controller works from the target's
	/// final position for that frame. Nothing happens until some mode has set a controller.
	/// </summary>
	private void LateUpdate()
	{
		if( m_currentParameters == null )
		{
			return;
		}

		m_currentParameters.Update();
	}
	
	/// <summary>
	/// Caches the main camera object, then enters DefaultCameraMode with stack saving.
	/// </summary>
	private void SceneInit()
	{
		DebugUtils.LogMessage(MessageFilter.Game, "CameraManger.SceneInit");
		
		// Default move type for new maps
		FindMainCamInScene();
		SetCameraMode( DefaultCameraMode );
	}

	/// <summary>
	/// Switches to mLastCameraMode without pushing, then pops the stack into mLastCameraMode.
	/// Example: in mode A, set B and then C. The stack now holds the initial value and A, and mLast
	/// is B. Revert enters B and mLast becomes A; a second revert enters A. If mLast is NotSet, no
	/// switch happens, but the stack is still popped.
	/// </summary>
	public void RevertBackToLastCameraMode()
	{
		if( mLastCameraMode != CameraMode.NotSet )
		{
			SetCameraMode( mLastCameraMode, false );
		}
		else
		{
		}
		
		if( mOldCameraModesStack.Count > 0 )
		{
			mLastCameraMode = mOldCameraModesStack[mOldCameraModesStack.Count - 1];
			mOldCameraModesStack.RemoveAt(mOldCameraModesStack.Count - 1);
		}
	}
	
	/// <summary>
	/// Runs the current mode's teardown and marks no mode active, so a later SetCameraMode exits
	/// from NotSet, which needs no teardown.
	/// </summary>
	public void UnregisterCurrentCamera()
	{
		ExitOldCameraMode();
		m_currentCameraMode = CameraMode.NotSet;
	}
	
	/// <summary>
	/// With saveInStack, the mode being left becomes mLastCameraMode and the older value is pushed.
	/// Exit must run before m_currentCameraMode changes, because ExitOldCameraMode switches on the
	/// old value; EnterNewCameraMode then switches on the new one.
	/// </summary>
	public void SetCameraMode(CameraMode newMode, bool saveInStack)
	{
		DebugUtils.LogMessage(MessageFilter.Scene, "SetCameraMode: " + newMode);

		if(saveInStack)
		{
			mOldCameraModesStack.Add(mLastCameraMode);
			mLastCameraMode = m_currentCameraMode;
		}
		
		// Turn off whilst we process
		ExitOldCameraMode();
		
		m_currentCameraMode = newMode;
		
		EnterNewCameraMode(newMode);
		
		if( mCurrentCameraLabel != null )
		{
			mCurrentCameraLabel.text = m_currentCameraMode.ToString();
		}
	}
	
	/// <summary>
	/// Default overload: it always saves the mode being left, so it can be reverted.
	/// </summary>
	public void SetCameraMode(CameraMode newMode)
	{
		SetCameraMode(newMode, true);
	}
	
	/// <summary>
	/// Steps the mode's integer value up and wraps from 25 to 1, so value 0 is skipped. Example: 24
	/// becomes 25, which wraps to 0 and then to 1. The switch is saved in the stack.
	/// </summary>
	public void IncrementCamera()
	{
		int camera = (int)GetCameraMode();
		
		camera++;
		if( camera >= 25 )
		{
			camera = 0;
			
			camera++;
		}
		
		SetCameraMode( (CameraMode)camera );
	}
	
	/// <summary>
	/// Mirror of IncrementCamera: 1 becomes 0, which wraps to 25 and then to 24, so the cycle stays
	/// within 1 to 24.
	/// </summary>
	public void DecrementCamera()
	{
		int camera = (int)GetCameraMode();
		
		camera--;
		if( camera <= 0 )
		{
			camera = 25;
			camera--;
		}
		
		SetCameraMode( (CameraMode)camera );
	}
	
	/// <summary>
	/// Re-enters the current mode without touching the stack, so the controller runs its teardown
	/// and Initialise again.
	/// </summary>
	public void ResetCamera()
	{
		SetCameraMode( GetCameraMode(), false );
	}
	
	public CameraMode GetCameraMode()
	{
		return m_currentCameraMode;
	}
	
	public bool GuiCamActive()
	{
		return ( m_currentCameraMode == CameraMode.GUICam );
	}
	
	/// <summary>
	/// Records only cameras that are enabled on an active GameObject, and replaces any earlier
	/// record.
	/// </summary>
	public void SaveActiveCameras()
	{
		mActiveCameras.Clear();
		Camera[] cameras = Camera.allCameras;
		foreach( Camera c in cameras )
		{
			if( !c.gameObject.activeSelf )
				continue;
			
			if( !c.enabled )
				continue;
			
			mActiveCameras.Add( c );
		}
	}
	
	/// <summary>
	/// Disables every camera Camera.allCameras returns, but leaves their GameObjects active.
	/// </summary>
	public void DisableAllCameras()
	{
		Camera[] cameras = Camera.allCameras;
		foreach( Camera c in cameras )
		{
			c.camera.enabled = false;
		}
	}
	
	/// <summary>
	/// Disables all cameras, then reactivates and enables only the recorded set. The record is
	/// cleared afterwards, so a second call without SaveActiveCameras just disables everything.
	/// </summary>
	public void RestoreSavedCams()
	{
		DisableAllCameras();
		
		foreach( Camera c in mActiveCameras )
		{
			c.gameObject.SetActive( true );
			c.enabled = true;
		}
		
		mActiveCameras.Clear();
	}
	
	/// <summary>
	/// Shows the zoom object hidden in Awake and hands it both transforms and the callback to run
	/// when the transition ends.
	/// </summary>
	public void GTAZoom( Transform start, Transform end, GTAZoomCameraHandler.OnTransitionFinished xOnTransitionFinished )
	{
		mGTAZoomHandler.gameObject.SetActive( true );
		mGTAZoomHandler.Initialise( start, end, xOnTransitionFinished );
	}
	
	/// <summary>
	/// Teardown for the mode being left. Only RotateAround and RailCamera need work here; the other
	/// listed modes just break. Unlisted values are logged as errors.
	/// </summary>
	private void ExitOldCameraMode()
	{
		DebugUtils.LogMessage( "Exit Camera mode {0}", m_currentCameraMode );

		switch( m_currentCameraMode )
		{
		case CameraMode.Standard:
			break;
		case CameraMode.StandardAxisLocked:
		case CameraMode.NotSet:
		case CameraMode.StandardFixedRotation:
		case CameraMode.StaticFixed:
		case CameraMode.StaticTracking:
			break;
		case CameraMode.TV:
			break;
		case CameraMode.RotateAround:
			TheRotateAroundController.TurnOff();
			break;
		case CameraMode.GUICam:
			break;
		case CameraMode.FixedNavigatingCameraParameters:
			break;
		case CameraMode.FollowNavigatingCameraParameters:
			break;
		case CameraMode.Paddock:
			break;
		case CameraMode.LookAtFromBoat:
			break;
		case CameraMode.CutScene:
			break;
		case CameraMode.RacingCamera:
		case CameraMode.RacingCameraTargetting:
			break;
		case CameraMode.ReverseDirectCameraParameters_1:
		case CameraMode.ReverseDirectCameraParameters_2:
		case CameraMode.ReverseDirectCameraParameters_3:
			break;
		case CameraMode.ReverseDirectSteadyCameraParameters_1:
		case CameraMode.ReverseDirectSteadyCameraParameters_2:
		case CameraMode.ReverseDirectSteadyCameraParameters_3:
			break;
		case CameraMode.ChaseGameCamera:
			break;
		case CameraMode.RailCamera:
			TheRailCamera.Shutdown();
			break;
			
		case CameraMode.FreeSteadyCamera:
			break;
			
		default:
			DebugUtils.LogError( "ExitOldCameraMode - CameraMode {0} not recognised", m_currentCameraMode ); 
			break;

			
		}
	}
	
	/// <summary>
	/// TurnOn comes before Initialise, and the controller then becomes the one LateUpdate updates.
	/// </summary>
	private void EnterNewCameraModeRotateAround()
	{
		TheRotateAroundController.TurnOn();
		TheRotateAroundController.Initialise( MainCamera, PlayerManager.Player );
		m_currentParameters = TheRotateAroundController;
	}

	
	/// <summary>
	/// Switches on m_currentCameraMode, which SetCameraMode has already set to newMode. Most modes
	/// pass PlayerManager.Player, and the Standard modes assert that it exists. TV assigns no
	/// controller, so the previous one stays in m_currentParameters. Other unlisted modes are
	/// logged as errors.
	/// </summary>
	private void EnterNewCameraMode( CameraMode newMode )
	{
		DebugUtils.LogMessage( "Entering CameraMode {0}", m_currentCameraMode );
		
		switch( m_currentCameraMode )
		{
		case CameraMode.Standard:
		case CameraMode.StandardAxisLocked:
			DebugUtils.AssertMessage( PlayerManager.Player != null, "SwitchCamera to mode {0}", newMode );
			standardCamController.Initialise( MainCamera, PlayerManager.Player );
			m_currentParameters = standardCamController;
			break;
		case CameraMode.StandardFixedRotation:
			DebugUtils.AssertMessage( PlayerManager.Player != null, "SwitchCamera to mode {0}", newMode );
			standardFixedRotationCamController.Initialise( MainCamera, PlayerManager.Player );
			m_currentParameters = standardFixedRotationCamController;
			break;
		case CameraMode.StaticFixed:
			staticFixedCamController.Initialise( MainCamera );
			m_currentParameters = staticFixedCamController;
			break;
		case CameraMode.StaticTracking:
			staticTrackingCamController.Initialise( MainCamera, PlayerManager.Player );
			m_currentParameters = staticTrackingCamController;
			break;			
		case CameraMode.RotateAround:
			EnterNewCameraModeRotateAround();
			break;
		case CameraMode.Paddock:
			PaddockCameraParameterController.Initialise( MainCamera, PlayerManager.Player );
			m_currentParameters = PaddockCameraParameterController;
			break;
		case CameraMode.FixedNavigatingCameraParameters: 
			FixedNavigatingCameraController.Initialise( MainCamera, PlayerManager.Player );
			m_currentParameters = FixedNavigatingCameraController;
			break;
		case CameraMode.FollowNavigatingCameraParameters:
			FollowNavigatingCameraController.Initialise( MainCamera, PlayerManager.Player );
			m_currentParameters = FollowNavigatingCameraController;
			break;
		case CameraMode.LookAtFromBoat:
			lookAtFromBoatController.Initialise( MainCamera, PlayerManager.Player, LookAtTarget );
			m_currentParameters = lookAtFromBoatController;
			break;
		case CameraMode.GUICam:
			TheGUICameraController.Initialise( MainCamera, PlayerManager.Player );
			m_currentParameters = TheGUICameraController;
			break;
		case CameraMode.TV:
			break;
		case CameraMode.CutScene:
			TheCutsceneCameraController.Initialise(MainCamera, PlayerManager.Player );
			m_currentParameters = TheCutsceneCameraController;
			break;
		case CameraMode.ReverseDirectCameraParameters_3:
			reverseDirectControllerCamera_3.Initialise( MainCamera, PlayerManager.Player );
			m_currentParameters = reverseDirectControllerCamera_3;
			break;
		case CameraMode.ReverseDirectSteadyCameraParameters_3:
			reverseDirectSteadyCamera_3.Initialise( MainCamera, PlayerManager.Player );
			m_currentParameters = reverseDirectSteadyCamera_3;
			break;
		case CameraMode.ChaseGameCamera:
			// Takes Camera.main at this moment, not the MainCamera cached in Awake.
			ChaseGameCamera.Initialise( Camera.main, PlayerManager.Player );
			m_currentParameters = ChaseGameCamera;
			break;
		case CameraMode.RailCamera:
			TheRailCamera.Initialise( MainCamera );
			m_currentParameters = TheRailCamera;
			break;
		case CameraMode.FreeSteadyCamera:
			invertedDirectSteadyCamera.Initialise( MainCamera, PlayerManager.Player );
			m_currentParameters = invertedDirectSteadyCamera;
			break;

		default:
			DebugUtils.LogError( "CameraManager.EnterNewCameraMode - CameraMode {0} not recognised", m_currentCameraMode ); 
			break;

		}
	}
	
	/// <summary>
	/// Stores the main camera's GameObject for the MainCam property.
	/// </summary>
	private void FindMainCamInScene()
	{
		m_mainCam = null;
		
		m_mainCam = Camera.main.gameObject;
		if( m_mainCam == null )
		{
			DebugUtils.AssertMessage(m_mainCam != null, "CameraManager.MainCam - Main Camera not found");
		}
	}
	
	/// <summary>
	/// Toggles the camera and its AudioListener together, so the object must carry both components.
	/// </summary>
	private void EnableCamera(GameObject cameraParent, bool enable)
	{
		cameraParent.camera.enabled = enable;
		cameraParent.GetComponent<AudioListener>().enabled = enable;
	}
}

/// <summary>
/// Serializable base for movement control. Subclasses supply speed and velocity and handle
/// registration; this class keeps the max speed, a timed boost and a static control lock.
/// </summary>
[System.Serializable]
public abstract class ControlSystem
{
	protected DinoBehavior mBehaviour;
	protected DinoNavigationHandler mNavHandler;
	protected bool mRegistered;
	
	protected eControlSystem mControlSystemType;

	public static GameObject sControllerHint;

    public Vector3 Target;

    public bool Boosting; // Are we boosting
	
	/// <summary>
	/// Static, so one lock is shared by every control system.
	/// </summary>
	private static bool mIsControlLocked = false;

	/// <summary>
	/// Each set pauses or unpauses NightTimeController before storing the value, even when the
	/// value does not change.
	/// </summary>
	public static bool IsControlLocked 
	{ 
		get
		{
			return mIsControlLocked;
		}
		set 
		{ 
			if(value) 
            {
                NightTimeController.Get.Pause();
            }
            else
            {
                NightTimeController.Get.Unpause();
            }
			mIsControlLocked = value;
		}
	}

	public static bool IsControlIconPressed {get; set;}
	
	/// <summary>
	/// Looks up the navigation handler on the behaviour's own GameObject. It is null if that
	/// component is absent.
	/// </summary>
	public virtual void Initialise( DinoBehavior xBehaviour )
	{
		mBehaviour = xBehaviour;
		mNavHandler = xBehaviour.gameObject.GetComponent<DinoNavigationHandler>();
	}
	
	public eControlSystem GetSystemType(){ return mControlSystemType; }
	
	public abstract void Register();
	public abstract void Unregister();
	public abstract float GetSpeed();
	public abstract Vector3 GetVelocity();
	
	public float m_MaxRunSpeed 	= 10.0f;
	public float m_MaxWalkSpeed	= 4.0f;
	
	protected float mMaxRunSpeedReference 	= 12.5f;
	protected float mMaxWalkSpeedReference	= 4.0f;
	
	private float mMaxSpeed;

    // Boost
    private float mBoostMultiplier = 1; // How much the boost will increase speed by (as a multiplier - i.e. 2 = double speed)
    private float mBurnoutTime;
	/// <summary>
	/// Set to 1 / burnoutTime, so remaining time multiplied by this gives a lerp factor from 0 to
	/// 1.
	/// </summary>
	private float mburnCoeff;            // Inverse of burnout time, used for lerping
	
	private	float mCurrentBoostMultiplier = 1; // The current boost affecting movement speed, which goes down over time

	private float mPreviousAnimationSpeed;

	/// <summary>
	/// Unit vector of GetVelocity. Unity returns the zero vector for a near-zero velocity.
	/// </summary>
	public virtual Vector3 GetDirection()
	{
		return GetVelocity().normalized;
	}
	
	public virtual void SetDirection(Vector3 xDirection){}
	
	/// <summary>
	/// Subclasses that override this must call base, or the boost stops decaying.
	/// </summary>
	public virtual void Update()
	{	
		UpdateBoost();
	}
	
	public virtual void LateUpdate(){}

	
	/// <summary>
	/// Starts a boost. The current multiplier restarts at 1 and jumps to nearly the full value on
	/// the next UpdateBoost. Example: multiplier 2, burnoutTime 4, then a 0.04 s frame gives
	/// Lerp(1, 2, 0.99) = 1.99.
	/// </summary>
	public void SetBoost(float multiplier, float burnoutTime)
	{
		Boosting = true;
		mBoostMultiplier = multiplier;
		mBurnoutTime = burnoutTime;
		mburnCoeff = 1.0f / burnoutTime;
		mCurrentBoostMultiplier = 1.0f;
	}
	
	/// <summary>
	/// The lerp factor is remaining time over total time. For example, a 2x boost over 4 s at 3 s
	/// left gives Lerp(1, 2, 0.75) = 1.75. Once no time is left, the boost ends and the multiplier
	/// returns to 1.
	/// </summary>
	public void UpdateBoost()
	{
		if(Boosting)
        {
            mBurnoutTime -= Time.deltaTime;
            if(mBurnoutTime <= 0)
            {
                mBoostMultiplier = 1;
                Boosting = false;
            }
			// This also runs on the frame the boost ends. Mathf.Lerp clamps a negative factor to
			// 0, and the multiplier is already 1, so the result is 1.
			mCurrentBoostMultiplier = Mathf.Lerp(1.0f, mBoostMultiplier, mBurnoutTime * mburnCoeff);
        }
	}
	
	
	public virtual void SetMaxSpeed(float fMaxSpeed)
	{
		mMaxSpeed = fMaxSpeed;
	}
	
	/// <summary>
	/// Max speed without the boost multiplier.
	/// </summary>
	public float GetDryMaxSpeed()
	{
		return mMaxSpeed;
	}
	
	/// <summary>
	/// Boosted max speed: with a max of 10 and a multiplier of 1.75 it returns 17.5.
	/// </summary>
	public virtual float GetMaxSpeed()
	{
		return mMaxSpeed * mCurrentBoostMultiplier;
	}
	
	/// <summary>
	/// Scales GetSpeed by 2 / 5.76, so a speed of 5.76 gives 2 and 2.88 gives 1.
	/// </summary>
	public float GetAnimationSpeed()
	{
		float animSpeed = 0;

		float speed = GetSpeed();

		animSpeed = speed * 2.0f / 5.76f;
		
		return animSpeed;
	}
}
