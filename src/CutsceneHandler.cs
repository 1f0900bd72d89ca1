/*
 * Base cutscene controller that picks one CutsceneVariation child at random and runs it while
 * player control is locked. PlayCutScene enables the variation's objects and starts music through
 * a CutsceneSoundHandler on the same object, if there is one. It can also hide the menus, and it
 * disables the main camera and pauses attract mode and the night timer. SetCutsceneFinished
 * reverses those steps. Subclasses override HandleCutsceneFinished, which CutsceneVariation calls
 * when its camera item's animation ends, and they decide when to call SetCutsceneFinished.
 */
using UnityEngine;

public class CutsceneHandler : CalletorBehaviour
{
	public enum CutsceneType
	{
		None,
		Intro,
		ScaryCave,
		TrexRiver,
		Apatosaurus,
		GoingToBed,
		Hatching,
		Rapids,
        VolcanoRiver,
	}

	public enum CutSceneAnimationType
	{
		None,
		Cutscene,
		Idle,
	}
	
	public bool PlayOnStart;
	public bool HideGUI;
	public bool PlayOnlyOnce;
	
	public CutsceneType CurrentCutsceneType = CutsceneType.None;
	
	/// <summary>
	/// Subclasses set this once their cutscene finishes. Combined with PlayOnlyOnce, it makes
	/// IsPlayable refuse further plays.
	/// </summary>
	protected bool mIsCutScenePlayed = false;
	protected CutsceneItemHandler mCutSceneItem;
	protected CutsceneSoundHandler mSoundHandler;
	protected CutsceneVariation mCurrentCutsceneVariation;
	protected CutsceneVariation[] mVariations;
    private bool mPlaying;

    public bool IsPlaying
    {
        get 
        {
            return mPlaying; 
        }
    }
	public CutsceneItemHandler CutsceneItem
	{
		get
		{
			return mCutSceneItem;
		}
	}
	
	protected override void Awake ()
	{
		base.Awake ();
		// Variations and the sound handler are gathered in Awake so they exist before Start can
		// call PlayCutScene.
		InitialiseCutScene();
	}
	
	void Start ()
	{
		if(PlayOnStart == false) return;
		PlayCutScene();
	}
	
	public void PlayCutScene()
	{
		if(IsPlayable() == false) return;
		
		DebugUtils.AssertMessage(mVariations.Length > 0, "The number of cutscene variations must be greater than 0");
		
		// Random.Range with int arguments excludes the upper bound, so with three variations the
		// index is 0, 1 or 2.
		int variationToUse = UnityEngine.Random.Range(0, mVariations.Length);
		mCurrentCutsceneVariation = mVariations[variationToUse];
		mCurrentCutsceneVariation.EnableObjects(true);
 
        ControlSystem.IsControlLocked = true;
		
		if(mSoundHandler != null)
		{
			mSoundHandler.Playmusic();
		}
		
		if(HideGUI == true)
		{
			MenuManager.Get.ShowMenuByType(MenuManager.MenuType.None);
		}

        mPlaying = true;
        // The main camera stays off for the whole cutscene, and SetCutsceneFinished turns it back
        // on.
        CameraManager.MainCamera.enabled = false;

        PlayerManager.Get().PlayerBehavior.SuspendAttractMode(true);
        PlayerManager.Get().PlayerBehavior.DisableAttractMode(true);
        NightTimeController.Get.Pause();      
	}
	
	public void SetCutsceneFinished()
	{
        PlayerManager.Get().PlayerBehavior.SuspendAttractMode(false);
        PlayerManager.Get().PlayerBehavior.DisableAttractMode(false);
        NightTimeController.Get.Unpause(); 
		
		CameraManager.MainCamera.enabled = true;		
		
        mPlaying = false;                
        ControlSystem.IsControlLocked = false;
	
		// Requires PlayCutScene to have set a variation. Disabling the variation also removes its
		// AnimationFinished subscription.
		mCurrentCutsceneVariation.EnableObjects(false);
		mCurrentCutsceneVariation = null;
	}
	
	public virtual void HandleCutsceneFinished()
	{
	}
	
	protected void InitialiseCutScene()
	{
		mVariations = GetComponentsInChildren<CutsceneVariation>();
		mSoundHandler = GetComponent<CutsceneSoundHandler>();
	}
	
	protected bool IsPlayable()
	{
		if(PlayOnlyOnce == true && (mIsCutScenePlayed) == true) return false;
		
		return true;
	}
}
