/*
 * Runs the app's scene flow: at start it makes sure the voice files exist, then plays the intro
 * scene or goes straight to the front end, and later swaps to the game scene. Each transition is a
 * coroutine that shows the loading screen and deactivates the previous root objects, destroying
 * each a frame later. It then unloads unused assets, loads the next scene additively and
 * asynchronously, and broadcasts a message handled by the matching method here. A static instance
 * set in Awake gives global access. The RenderManager created there is initialised after every
 * front-end or game load.
 */
using UnityEngine;
using System.Collections;

public class SceneManager : CalletorBehaviour
{
	/// <summary>
	/// Only read in debug builds; non-debug builds always play the intro.
	/// </summary>
	public bool 	ShowIntro 			= false;
	/// <summary>
	/// Holds the flag last passed to LoadFrontEndLevel.
	/// </summary>
	public bool 	OpenStorybookAfter 	= false;
	
	public enum SCENE_ID
	{
		eINTRO_SCENE,
		eFRONT_END_SCENE,
		eGAME_SCENE
	}
	
   	const string ROOT_UI_OBJECT = "UI Root (2D)";
   	const string ROOT_BG_OBJECT = "GUI_BG";
	const string ROOT_GAME_OBJECT = "GameRoot";
	const string ROOT_FMV_OBJECT = "IntroRoot";
	const string SCENE_GAME = "DinoGame";
    const string SCENE_FRONTEND = "DinoFrontEnd";
	const string SCENE_FMV = "CalletorLogo_Intro";
	const string CANNOT_COPY_VOICE_FILES = "CANNOT_COPY_VOICE_FILES";

	private float mTimer = 0.0f;
	/// <summary>
	/// Shared scratch reference to whichever root object the running transition is tearing down.
	/// </summary>
	private GameObject mRoot;
	private bool mLoaded = false;

	private static SceneManager sSceneManager;
	
	private Camera mMainCamera;
	private AudioListener mMainListener;
	
	private GameObject mWorldObject;
	private GameObject mFoliageObject;
	
	private RenderManager mRenderManager;

	private bool mFailedToCopyVoiceFiles;

	public static SceneManager Get
	{
		get{ return sSceneManager; }
	}

	/// <summary>
	/// Set when a transition starts, so it names the scene being loaded even before loading
	/// finishes.
	/// </summary>
	public SceneManager.SCENE_ID ActiveScene
	{
		get; private set;
	}

	protected override void Awake()
	{
		base.Awake();

		// A second instance removes only this component and returns early, so it neither replaces
		// the static reference nor builds its own RenderManager.
		if( sSceneManager != null && sSceneManager != this )
		{
			DebugUtils.LogWarning( "SceneManager - we were instantiating a second copy of SceneManager, so destroying this instance" );
			DestroyImmediate( this, true );
			return;
		}

		sSceneManager = this;

		mRenderManager = new RenderManager();
	}

	void Start()
	{
		mWorldObject = GameObject.Find("MainRoot/World");

		// We need to be sure to create the voice files folder before we show anything that needs text-to-speech
		CheckForVoiceFiles();

		// Do the intro if appropriate
		if (!Debug.isDebugBuild) 
		{
			LoadIntro();
		} 
		else 
		{
			if (ShowIntro) 
			{
				LoadIntro();
			} 
			else
			{
				LoadFrontEndLevel();
			}
		}
	}
	
	public void DeleteScene(string xObjName)
	{
	}
	
	public void LoadGameScene()
	{
		ActiveScene = SCENE_ID.eGAME_SCENE;
		// Reset before the load starts, so a new run of the game scene begins without a first
		// picture.
		StorybookManager.Get.FirstPictureTaken = false;
		
		StartCoroutine("LoadGameLevel");
		
		// Posted right away: StartCoroutine runs LoadGameLevel only up to its first yield, so the
		// tale starts before the scene has loaded.
		ChapterManager.Get().PostTaleEvent(eTaleType.Started);
	}

	/// <summary>
	/// Receives the broadcast at the end of LoadGameLevel. The player is set before the camera mode
	/// and reset, and input is locked before the intro cutscene plays. The loading screen is hidden
	/// last, once everything is in place.
	/// </summary>
	public void OnGameSceneLoaded()
	{
		MenuManager.Get.ShowMenuByType(MenuManager.MenuType.None);
		PlayerManager.Get().SetPlayerByType(GameManager.Get().GetInitialDinosaurType(), false);
		CameraManager.Get().SetCameraMode(CameraMode.ReverseDirectSteadyCameraParameters_3);
		CameraManager.Get().ResetCamera();
		PlayerManager.Get().PlayerBehavior.SetBehaviorMove(true);

		CameraManager.MainCamera.enabled = true;
		CameraManager.MainCamera.depth = -2;
		
		MiniMapManager.Get.Initialise();
		
		if (InputManager.Get() != null) {
			InputManager.Get().IsInputLocked = true;
		}

		CutsceneManager.Get.PlayCutScene(CutsceneHandler.CutsceneType.Intro);
		
		// A locked mainland wipes all storybooks and restarts at chapter zero.
		if (NavigationManager.Get.MainlandIsLocked) {
			StorybookManager.Get.DeleteAllStorybooks();
			StorybookManager.Get.CurrentChapter = 0;
		}
		
		LoadingScreen.Get.HideLoadingScreen();
	}
	
	public void LoadFrontEndLevel( bool OpenBookAfter = false) 
	{
		DebugUtils.LogMessage( "LoadFrontEndLevel: OpenBookAfter: " + OpenBookAfter );

		OpenStorybookAfter = OpenBookAfter;
		
		ActiveScene = SCENE_ID.eFRONT_END_SCENE;
		StartCoroutine("LoadFrontEndScene");
	}
	
	public void LoadIntro()
	{
		Application.LoadLevelAdditive(SCENE_FMV);
		ActiveScene = SCENE_ID.eINTRO_SCENE;
		
		// Kept so OnIntroSequenceFinshed can turn this camera and its listener back on; this code
		// expects a main camera to exist.
		mMainCamera = Camera.main;
		mMainCamera.enabled = false;
		
		//Remove Audio Listener from Intro to FMV doesn't hear a doubling of audio
		mMainListener = mMainCamera.gameObject.GetComponent<AudioListener>();
		if (mMainListener != null) {
			mMainListener.enabled = false;
		}
		
		// The intro is ended by this fixed wait, in seconds, rather than by a signal from the
		// scene.
		StartCoroutine("WaitForIntroFinish", 8.24f);
	}
	
	//A way for the FMV to tell us that its finished - currently unused as we're using a timed delay.
	public void IntroAnimFinished() 
	{
		DebugUtils.LogMessage( "IntroAnimFinished" );
		StartCoroutine(WaitForIntroFinish(0.0f));
	}
	
	/// <summary>
	/// Reached through the broadcast in WaitForIntroFinish. It starts the front-end load first and
	/// then undoes the camera and listener changes made in LoadIntro.
	/// </summary>
	public void OnIntroSequenceFinshed() 
	{
		LoadFrontEndLevel();
		
		// Enable
		mMainCamera.enabled = true;
		if (mMainListener != null) {
			mMainListener.enabled = true;
		}
	}
	
	/// <summary>
	/// Target of the broadcast at the end of LoadFrontEndScene; it only logs.
	/// </summary>
	public IEnumerator OnFrontEndSceneLoaded() 
	{
		DebugUtils.LogMessage( "SceneManager: OnFrontEndSceneLoaded" );

		yield return null;
	}
	
	private IEnumerator LoadFrontEndScene()
	{
		DebugUtils.Log("Loading FrontEnd Scene:");
		LoadingScreen.Get.ShowLoadingScreen();
		
		//We're coming from an empty screen so we don't need to dispose of any others
		mRoot = GameObject.Find(ROOT_GAME_OBJECT);
		// Deactivated first, then destroyed a frame later.
		if (mRoot != null)
		{
			DebugUtils.Log("Found Existing Disposable Assets, Disabling them...");
			mRoot.gameObject.SetActive(false);
			DebugUtils.Log("Waiting a Frame");
			yield return 0;
			
			DebugUtils.Log("Destroying Disposables");
			Destroy(mRoot);
		}
		
		mRoot = GameObject.Find(ROOT_UI_OBJECT);
		if (mRoot != null)
		{
			DebugUtils.Log("Found Existing Disposable Assets, Disabling them...");
			mRoot.gameObject.SetActive(false);
			DebugUtils.Log("Waiting a Frame");
			yield return 0;
			
			DebugUtils.Log("Destroying UI");
			Destroy(mRoot);
		}
		
		DebugUtils.Log("Waiting a Frame");
		yield return 0;
		
		// Runs after both roots are gone, so the assets only they referenced can be released
		// before the next scene loads.
		Resources.UnloadUnusedAssets();
		System.GC.Collect();
		
		yield return 0;
		
		DebugUtils.Log("Loading FrontEnd Scene");
		AsyncOperation async = Application.LoadLevelAdditiveAsync(SCENE_FRONTEND);
		// Yielding the AsyncOperation resumes this coroutine only once the scene has finished
		// loading.
		yield return async;
		Debug.Log("Loading complete");

		// Runs after the new scene's objects exist.
		mRenderManager.Initialize();
		
		MusicManager.Get().PlayMenuMusic();
		BroadcastMessage("OnFrontEndSceneLoaded", SendMessageOptions.DontRequireReceiver);
	}
	
	private IEnumerator WaitForIntroFinish(float delay)
	{
		// A zero or negative delay skips the wait, and teardown starts at once.
		if (delay > 0.0f)
		{
			yield return new WaitForSeconds(delay);
		}
		
		DebugUtils.Log("IntroSeq Finished");
		LoadingScreen.Get.ShowLoadingScreen();
		
		mRoot = GameObject.Find(ROOT_FMV_OBJECT);
		if (mRoot != null)
		{
			DebugUtils.Log("Found Existing Disposable Assets, Disabling them...");
			mRoot.gameObject.SetActive(false);
			DebugUtils.Log("Waiting a Frame");
			yield return 0;
			
			DebugUtils.Log("Destroying Disposables");
			Destroy(mRoot);
			yield return 0;
		}
		
		// Triggers OnIntroSequenceFinshed, which starts the front-end load.
		BroadcastMessage("OnIntroSequenceFinshed", SendMessageOptions.DontRequireReceiver);
	}
		
	private IEnumerator LoadGameLevel()
	{
		DebugUtils.Log("LoadLevel Routine");
		LoadingScreen.Get.ShowLoadingScreen();
		yield return 0;
		
		// Both the UI root and the background root are removed, each over two frames, before the
		// game scene is requested.
		GameObject HUDBase = GameObject.Find(ROOT_UI_OBJECT);
		if (HUDBase != null)
		{
			HUDBase.SetActive(false);
			DebugUtils.Log("Waiting a Frame");
			yield return 0;
			
			Destroy(HUDBase);
			DebugUtils.Log("Waiting a Frame");
			yield return 0;
		}
		
		HUDBase = GameObject.Find(ROOT_BG_OBJECT);
		if (HUDBase != null)
		{
			HUDBase.SetActive(false);
			DebugUtils.Log("Waiting a Frame");
			yield return 0;
			
			Destroy(HUDBase);
			DebugUtils.Log("Waiting a Frame");
			yield return 0;
		}
		
		Resources.UnloadUnusedAssets();
		System.GC.Collect();
		
		yield return 0;
		
		DebugUtils.Log("Loading GameScene");
		AsyncOperation async = Application.LoadLevelAdditiveAsync(SCENE_GAME);
		yield return async;
		Debug.Log("Loading complete");
		
		// One more frame passes after loading before the RenderManager is set up and
		// OnGameSceneLoaded runs.
		yield return 0;

		// Set up the RenderManager
		mRenderManager.Initialize();

		BroadcastMessage("OnGameSceneLoaded", SendMessageOptions.DontRequireReceiver);
	}
	
	// Allows text-to-speech
	private void InitialiseAcapelaAndroid()
	{
		DebugUtils.LogMessage( MessageFilter.Scott, "ALEX FILES: Going to try to initialise now." );
		
		if (AcapelaAndroid.Get == null)
		{
			DebugUtils.LogMessage( MessageFilter.Scott, "ALEX FILES: EEK!! - AcapelaAndroid is null." );
			return;
		}
		
		AcapelaAndroid.Get.Initialise();
		DebugUtils.LogMessage( MessageFilter.Scott, "ALEX FILES: Done initialise." );
	}

	// We need to be sure the voice files folder is created before we show anything that needs text-to-speech.
	private void CheckForVoiceFiles()
	{
		DebugUtils.LogMessage( MessageFilter.Scott, "ALEX FILES: CheckForVoiceFiles" );
		TestVoiceFiles testVoiceFiles = new TestVoiceFiles();
		// Test, copy once, test again. Only a second failure leads to the quit prompt.
		if (testVoiceFiles.Execute())
		{
			DebugUtils.LogMessage( MessageFilter.Scott, "ALEX FILES: Got files 1st time." );
			// File exists
			return;
		}
		
		CopyVoiceFiles copyFiles = new CopyVoiceFiles();
		copyFiles.Execute();
		if (testVoiceFiles.Execute())
		{
			DebugUtils.LogMessage( MessageFilter.Scott, "ALEX FILES: Got files 2nd time." );
			// files exist now
			return;
		}

		DebugUtils.LogMessage(MessageFilter.Scott, "ALEX FILES: Did NOT get the files. Showing message to quit.");
		
		// Show message then quit
		MessageBox.Show(TextManager.Get.RequestText(CANNOT_COPY_VOICE_FILES), true, true, new Vector3(), MessageBox.Anchor.Center, 700, 250);
		// Subscribed after Show, so closing this popup runs HandleClosePopUp.
		MessageBox.ClosedPopup += new MessageBox.ClosePopupHandler( HandleClosePopUp );
	}

	private void HandleClosePopUp( object sender, System.EventArgs e )
	{
		// Unsubscribes before quitting, so the handler does not stay attached to the static event.
		MessageBox.ClosedPopup -= new MessageBox.ClosePopupHandler( HandleClosePopUp );
		Application.Quit();
	}
}
