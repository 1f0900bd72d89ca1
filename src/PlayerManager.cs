/*
 * Decides which scene dinosaur the player controls and treats every other one as a non-player
 * character. Awake registers each DinoBehavior by its DinosaurType and applies nurturing config
 * data per type. It then picks the starting dinosaur from GameManager and applies names, genders
 * and hatched state from the active user profile. SetPlayerByType hands control over: it stops the
 * old dinosaur, resets music, moves the minimap markers, reinitialises the others as NPCs and
 * raises the change events. Update reports feeling changes of the current dinosaur. The class also
 * counts followers and cycles control settings on the current dinosaur's navigation handler.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;

public class PlayerManager : CalletorBehaviour
{
	/// <summary>
	/// SetUpDinos walks values 1 to TRex and reads the profile dino list at value minus one, so
	/// these numbers must match the order of that list. Dromiceiomimus lies outside that loop.
	/// </summary>
	public enum DinosaurType
	{
		None = 0,
		Cerasinops = 1,
		Oviraptor = 2,
		Spinosaurus = 3,
		Stegosaurus = 4,
		Triceratops = 5,
		Zupaysaurus = 6,
		Apatosaurus = 7,
		TRex = 8,
		Dromiceiomimus = 9,
	}
	
	public enum ActionType
	{
		None = 0,
		Eat,
		Drink,
		Love,
		Sleep,
		WakeUp,
		SleepInto,
		Interact,
		Waypoint,
		Walk,
		Run,
		Idle,
		IsNonControlled,
		Move,
		Petting,
		Sneeze,
		DontLikeIt,
		Attract,
		BalanceLeft,
		BalanceRight,
		RollLeft,
		RollRight,
		Nope,
		AIRacer,
		AIInteract,
		AIFail,
		AISucceed,
		HeadDirection,
		Recoil,
		PlayerDirection,
		RunLook,
		RunOut,
		AchieveIndex,
		IsNPCMoving,
		IsPaddock,
		AboutTurn,
		AboutTurnDirection,
		StopFleeing,
		Flee,
	}
	
	public enum NurturingType
	{
		None = 0,
		Love,
		Hunger,
		Thirst,
		Tired,
	}
	
	public enum NutritionType
	{
		None = 0,
		Vegetarian,
		Carnivorous,
		Omnivore,
	}
	
	public bool NurturingCheatMode;
	public UILabel CurrentControlLabel;
	
	private static GameObject mPlayer;
	private DinoBehavior mCurrentBehavior;
	public float FollowingDinoRange = 15.0f;
	public float FollowingBugRange = 8.0f;
	/// <summary>
	/// Holds one behaviour per type. Dictionary.Add throws if two scene dinosaurs share a type,
	/// which would abort Awake.
	/// </summary>
	private Dictionary<DinosaurType,DinoBehavior> mDinosaurs = new Dictionary<DinosaurType,DinoBehavior>();
	
	private bool mReEnableDinoTag;

	//The bugs we need to iterate through
	private BugBehavior[] mBugBehaviorArray;

	public delegate void ChangePlayerHandler ( object sender, DinoEventArgs e );
	public event ChangePlayerHandler ChangePlayer;

	public delegate void ChangeCurrentFeelingHandler ( object sender, DinoEventArgs e );
	public event ChangeCurrentFeelingHandler ChangeCurrentFeeling;
	/// <summary>
	/// Static copy of the last feeling reported. Update raises ChangeCurrentFeeling only when the
	/// current dinosaur's feeling differs from it.
	/// </summary>
	public static PlayerManager.NurturingType sCurrentDinoFeelings = PlayerManager.NurturingType.None;
	
	public event EventHandler HideFeelingTemporarily;
	public event EventHandler ShowTemporarilyHiddenFeeling;

	private static PlayerManager sInstance;

	private void OnChangePlayer( DinoEventArgs e )
	{
		if( ChangePlayer != null )
		{
			ChangePlayer( this, e );
		}
	}

	private void OnChangeCurrentFeeling( DinoEventArgs e )
	{
		if( ChangeCurrentFeeling != null )
		{
			ChangeCurrentFeeling( this, e );
		}
	}
	
	public void OnHideFeelingTemporarily( EventArgs e )
	{
		// Copying the delegate to a local means the null check and the call use the same
		// subscriber list.
		EventHandler handler = HideFeelingTemporarily;
		if( handler != null )
		{
			handler( this, e );
		}
	}
	
	public void OnShowTemporarilyHiddenFeeling( EventArgs e )
	{
		EventHandler handler = ShowTemporarilyHiddenFeeling;
		if( handler != null )
		{
			handler( this, e );
		}
	}

	public static GameObject Player
	{
		get{ return mPlayer; }
	}

	public DinoBehavior PlayerBehavior
	{
		get{ return mCurrentBehavior; }
	}

	public static PlayerManager Get()
	{
		return sInstance;
	}

	protected override void Awake()
	{
		base.Awake();
		sInstance = this;
		
		//Get Dino Config
		NurturingConfig nurturingConfig = LoadNurturingConfigFromXML();
		
		// FindObjectsOfType returns only active objects, so dinosaurs that are inactive at this
		// point are never registered and cannot be selected.
		DinoBehavior[] behaviorArray = FindObjectsOfType( typeof( DinoBehavior ) ) as DinoBehavior[];
		foreach( DinoBehavior dinoBehavior in behaviorArray )
		{
			DinoBehavior tBehavior = dinoBehavior.gameObject.GetComponent<DinoBehavior>();
			DinosaurType tDinoType = dinoBehavior.DinosaurType;
			mDinosaurs.Add(tDinoType, tBehavior);
		}
		
		// Get the bugs we're going to iterate through
		mBugBehaviorArray = FindObjectsOfType( typeof( BugBehavior ) ) as BugBehavior[];
		
		//Initialise the current Dino
		DinoBehavior currentDino = null;

		foreach(NurturingConfig.DinoNurturingData tDinoNurturingData in nurturingConfig.DinoNurturingDataList) {
			// Config entries for types with no dinosaur in the scene are skipped.
			if (!mDinosaurs.TryGetValue(tDinoNurturingData.DinoType, out currentDino)) {
				continue;
			}
			currentDino.InitialiseNurturing(tDinoNurturingData.NurturingDataList);
		}
		
		ControlSystem.sControllerHint = GameObject.Find ("ControllerHint");
		if (ControlSystem.sControllerHint != null)
			ControlSystem.sControllerHint.SetActive(false);

		// No dinosaur is current yet, so this first call skips the old-dinosaur cleanup and the
		// camera zoom.
		SetPlayerByType(GameManager.Get().GetInitialDinosaurType());

		SetUpDinos();
	}

	private void Update()
	{
		// This is polled every frame, but the event fires only when the feeling changes.
		NurturingType nextFeeling = mCurrentBehavior.CurrentFeeling();
		if (nextFeeling == sCurrentDinoFeelings)
			return;
		
		sCurrentDinoFeelings = nextFeeling;
		OnChangeCurrentFeeling (new DinoEventArgs(mCurrentBehavior));
	}

	public void ChangePlayerModeByType(GameManager.PlayModeType modeType)
	{
		// Modes other than Exploration and Paddock leave the dinosaur unchanged.
		switch (modeType) {
		case GameManager.PlayModeType.Exploration:
			mCurrentBehavior.SetBehaviorMove(true);
			mCurrentBehavior.DinoPetting = false;
			mCurrentBehavior.PlayAnimation(PlayerManager.ActionType.Idle);
			break;
		case GameManager.PlayModeType.Paddock:
			mCurrentBehavior.SetBehaviorMove(false);
			mCurrentBehavior.DinoPetting = true;
			break;
		}
	}

	public void SetPlayerByType(DinosaurType dinoType, bool showGTATween = true)
	{
		DinoBehavior dino = null;
		DinosaurType[] dinos = mDinosaurs.Keys.ToArray();
		// The assert only reports the missing key; the current dinosaur is then kept.
		if (!mDinosaurs.TryGetValue(dinoType, out dino)) {
			DebugUtils.AssertMessage(dino != null, "PlayerManager.SetPlayerByType - value pair not found key " + dinoType);
			return;
		}

		// Selecting the dinosaur already in control does nothing, so music and NPCs are not reset.
		if (mCurrentBehavior == dino) {
			return;
		}
		
		if(mCurrentBehavior != null) 
		{
			mCurrentBehavior.SetBehaviorMove(false);
			
			if(BoneyardMusicTrigger.Get() != null)
			{
				BoneyardMusicTrigger.Get().StopBoneyardActivity();
			}
			
			if (showGTATween) {
				// When the zoom runs, OnGTATransitionFinished calls ActivateNewBehavior again
				// after the transition, on top of the call made below. InitialisePlayer and both
				// events therefore run twice.
				CameraManager.Get().GTAZoom(mCurrentBehavior.transform, dino.transform, new GTAZoomCameraHandler.OnTransitionFinished(OnGTATransitionFinished));
			}
			
			// SetPlayerMapItem reads mCurrentBehavior, not its argument, so this call has to come
			// before mCurrentBehavior is replaced below to clear the old dinosaur's marker.
			SetPlayerMapItem(mCurrentBehavior, false);
		} 
		
		// Danger music is swapped for explore music, and boat and cave music are stopped, so the
		// new dinosaur starts with exploration music.
		if(MusicManager.Get().DangerMusicPlaying)
		{
			MusicManager.Get().StopDangerMusic(3.0f);
			MusicManager.Get().PlayExploreMusic();
		}
		
		MusicManager.Get().StopBoatMusic();
		MusicManager.Get().StopCaveMusic(3.0f);
		
		mCurrentBehavior = dino;
		
		//Set the minimap target and set this guy as the player mapitem
		SetPlayerMapItem(mCurrentBehavior, true);
		SetPlayerNest(mCurrentBehavior);
		
		mPlayer = mCurrentBehavior.gameObject;
		ActivateNewBehavior();
		
		foreach (KeyValuePair< DinosaurType,DinoBehavior> dinoBehaviours in mDinosaurs) {
			if (dinoBehaviours.Value == mCurrentBehavior)
				continue;
			
			// Every dinosaur other than the new player, including the previous one, is
			// reinitialised as an NPC.
			dinoBehaviours.Value.InitialiseNPC();
		}
	}

	public void OnGTATransitionFinished()
	{
		ActivateNewBehavior();
	}

	public DinoBehavior GetDinoByType(DinosaurType eType)
	{
		DinoBehavior dino = null;
		mDinosaurs.TryGetValue(eType, out dino);
		return dino;
	}

	public int CountDinoFollowers()
	{
		// Player is a follower
		int iFollowersCounted = 1;
		
		// Iterate the dinos
		foreach (KeyValuePair< DinosaurType, DinoBehavior> dinoBehaviours in mDinosaurs) {
			
			// Get teh dino behavior for the current dino type
			DinoBehavior dinoBehaviour = dinoBehaviours.Value;
			
			// Check it's valid
			if (dinoBehaviours.Value) {
				
				// We don't want to follow ourselves!
				if(dinoBehaviour != PlayerBehavior) {
					
					// Check to see if the dino is a follower
					DinoBehavior followingBehaviour = dinoBehaviour.GetFollowingBehaviour();
					// A dinosaur counts when it has any following behaviour and stands within
					// FollowingDinoRange of the player; which dinosaur it follows is not checked.
					// With the player's own 1, two such dinosaurs within 15 units give 3.
					if(followingBehaviour != null) {
						
						// Check the distance between the two dinos
						if(Vector3.Distance(PlayerBehavior.transform.position, dinoBehaviour.transform.position) <= FollowingDinoRange) {
							
							// Valid dino follower
							++iFollowersCounted;
						}
					}
				}
			}
		}
		
		return iFollowersCounted;
	}

	public int CountBugFollowers()
	{
		int iFollowersCounted = 0;

		// Iterate the bugs in the scene
		foreach( BugBehavior bug in mBugBehaviorArray )
		{
			// A destroyed bug compares equal to null under Unity's overload and is skipped. For
			// the others, the distance is measured from the player's dinosaur to the bug and
			// checked against FollowingBugRange.
			if (bug != null) {
				
				// Do we have a valid bug?
				if(bug.GetFollowingDino() != null) {
					
					// Check the distance between the bug and its target dino
					if(Vector3.Distance(PlayerBehavior.transform.position, bug.transform.position) <= FollowingBugRange) {
						
						// Increment teh counter
						++iFollowersCounted;
					}
				}
			}
		}

		return iFollowersCounted;
	}

	public DinoData DinoDataByDinoType( DinosaurType dinoType )
	{
		List<DinoData> activeDinos = UserProfileManager.Get.FetchActiveUsersDinos();

		// Look for the dino type
		foreach(DinoData dinoData in activeDinos)
		{
			// The first profile entry of the type is returned; null means the active profile has
			// none.
			if(dinoData.mDinoType == dinoType)
			{
				return dinoData;
			}
		}

		// Failed to find the dino type
		return null;
	}

	// Set the personal info on the dinos from their user profiles
	public void SetUpDinos()
	{
		// Get the dinos
		List<DinoData> activeDinos = UserProfileManager.Get.FetchActiveUsersDinos();

		// Check the dinos are valid
		if (activeDinos == null)
			return;
		
		// Parse the dino blob to get the gender and name (skip 1, for none)
		for(int iDinoIndex=1; iDinoIndex< (int)DinosaurType.TRex + 1; iDinoIndex++)
		{
			// Get the dino behavior for this dino type
			DinoBehavior dinoBehavior = GetDinoByType((DinosaurType)iDinoIndex);
			if(dinoBehavior != null)
			{
				// Profile entries are read by position, so the list needs at least eight entries
				// in type order. For example, Triceratops (5) reads entry 4.
				DinoData data = activeDinos[iDinoIndex-1];
				// First set the info from the profile
				dinoBehavior.DinoName = data.mDinoName;
				dinoBehavior.DinoGender = data.mDinoGender;

				// Have we hatched it yet?
				if (!data.mHatched)
				{
					// Disable the gameobject
					dinoBehavior.gameObject.SetActive(false);
					
					// Get the eggs and see if any match the dinosaur
					var allEggs = HatchingCutsceneHandler.Get().mEggCSArray;
					foreach (var currentEgg in allEggs)
					{
						// Only the first egg whose DinoID type matches is flagged; the break stops
						// the search there.
						if ((int)currentEgg.ID.DinosaurType == iDinoIndex)
						{
							currentEgg.bHasEgg = true;
							break;
						}
					}    
				}
			}
		}

		// Activate the eggs
		HatchingCutsceneHandler.Get().ActivateEggs();
	}

	public void SetDinoAsHatched( DinosaurType xDinoType )
	{
		if ( UserProfileManager.Get == null )
	   	{
			DebugUtils.LogError(" UserProfileManager.Get is NULL in PlayerManager " );
			return;
		}

		List<DinoData> activeDinos = UserProfileManager.Get.FetchActiveUsersDinos();
		foreach (var dinoData in activeDinos )
		{
			// Every entry of the type is marked, logged and recorded as the newest unlock. The
			// profiles are saved once after the loop, even if nothing matched.
			if (dinoData.mDinoType == xDinoType)
			{
				dinoData.mHatched = true;
				dinoData.mIsNewlyHatched = true;
				
				// Log the dino hatched event
				AnalyticsManager.Get.LogHatchedDinoEvent(dinoData.mDinoType);
				
				// set the last dino type unlocked - for the shop to use
				UserProfileManager.Get.SetNewlyUnlockedDinoType(dinoData.mDinoType);
			}
		}
			
		UserProfileManager.Get.SaveUserProfiles();
	}

	public List<DinoBehavior> ListDinoFollowers()
	{
		List<DinoBehavior> returnVal = new List<DinoBehavior>();
		// Iterate the dinos
		foreach (KeyValuePair< DinosaurType, DinoBehavior> dinoBehaviours in mDinosaurs) {
			
			// Get teh dino behavior for the current dino type
			DinoBehavior dinoBehaviour = dinoBehaviours.Value;
			
			// Check it's valid
			if (dinoBehaviours.Value) {
				
				// We don't want to follow ourselves!
				if(dinoBehaviour != PlayerBehavior) {
					
					// Check to see if the dino is a follower
					DinoBehavior followingBehaviour = dinoBehaviour.GetFollowingBehaviour();
					if(followingBehaviour != null) {
							// Unlike CountDinoFollowers, there is no range check and the player
							// itself is not included.
							returnVal.Add(dinoBehaviour);
					}
				}
			}
		}
		return returnVal;
	}

	private void ActivateNewBehavior()
	{
		mCurrentBehavior.InitialisePlayer();
		DinoNavigationHandler navHandler = mCurrentBehavior.gameObject.GetComponent<DinoNavigationHandler>();
		if (navHandler != null) {
			// The handler's own preset and invert flag are applied again on activation. The
			// feeling event is raised before ChangePlayer.
			navHandler.SetControlPreset( navHandler.GetControlSystemPreset(), navHandler.mCurrentControlSystemPresetInverted );
			if(CurrentControlLabel != null)
			{
				CurrentControlLabel.text = navHandler.GetControlSystemPreset().ToString();
			}
		}

		OnChangeCurrentFeeling (new DinoEventArgs(mCurrentBehavior));
		OnChangePlayer( new DinoEventArgs( mCurrentBehavior ) );
	}

	private NurturingConfig LoadNurturingConfigFromXML()
	{
		TextAsset nurturingDefinition = (TextAsset)Resources.Load("NurturingConfig");
		// The config is read from a TextAsset named NurturingConfig under Resources each time
		// Awake runs.
		NurturingConfig nurturingConfig = Serialization.DeserialiseFromTextAsset<NurturingConfig>(nurturingDefinition);
		return nurturingConfig;
	}

	private void SetPlayerMapItem( DinoBehavior behavior, bool isPlayer )
	{
		NJGMapItem mapItem = mCurrentBehavior.gameObject.GetComponentInChildren<NJGMapItem>();
		if (isPlayer) {
			mapItem.type = 1;
			// The minimap follows the map item of the player's dinosaur.
			MiniMapManager.Get.MiniMap.target = mapItem.transform;
		} else {
			mapItem.type = 0;
		}
	}

	private void SetPlayerNest( DinoBehavior behavior )
	{
		DinoID[] nestBases = NightTimeController.Get.transform.GetComponentsInChildren<DinoID>();
		foreach (DinoID nestBase in nestBases) {
			// Only nests matching the current type get the marked type and all others are reset,
			// so the previous dinosaur's nest is cleared.
			if (nestBase.DinosaurType == behavior.DinosaurType) {
				nestBase.gameObject.GetComponent<NJGMapItem>().type = 7;
				
			} else {
				nestBase.gameObject.GetComponent<NJGMapItem>().type = 0;
			}
		}
	}

	public void IncrementControlSystem()
	{
		DinoNavigationHandler navHandler = mCurrentBehavior.gameObject.GetComponent<DinoNavigationHandler>();
		if (navHandler != null) {
			int controlSystemCount = (int)navHandler.GetCurrentControlSystem();
			++controlSystemCount;
			// Values wrap past the last system back to 1, skipping NONE at 0. For example, if
			// eControlSystemMax were 4, then 3 goes to 4 and wraps to 1.
			if (controlSystemCount >= (int)eControlSystem.eControlSystemMax) {
				controlSystemCount = 0;
				++controlSystemCount;		// Skip eControlSystem.NONE, which is zero
			}
			navHandler.SetControlMethod((eControlSystem)controlSystemCount);
			if(CurrentControlLabel != null)
			{
				CurrentControlLabel.text = navHandler.GetCurrentControlSystem().ToString();
			}
		}
	}
	
	public void DecrementControlSystem()
	{
		DinoNavigationHandler navHandler = mCurrentBehavior.gameObject.GetComponent<DinoNavigationHandler>();
		if (navHandler != null) {
			int controlSystemCount = (int)navHandler.GetCurrentControlSystem();
			--controlSystemCount;
			// Going below 1 wraps to the last system, eControlSystemMax minus one, so NONE is
			// never selected.
			if (controlSystemCount <= 0) {
				controlSystemCount = (int)eControlSystem.eControlSystemMax;
				--controlSystemCount;
			}
			navHandler.SetControlMethod((eControlSystem)controlSystemCount);
			if(CurrentControlLabel != null)
			{
				CurrentControlLabel.text = navHandler.GetCurrentControlSystem().ToString();
			}
		}
	}
	
	public void IncrementControlPreset()
	{
		DinoNavigationHandler navHandler = mCurrentBehavior.gameObject.GetComponent<DinoNavigationHandler>();
		if (navHandler != null) {
			int controlPresetCount = navHandler.GetPresetIndex( navHandler.GetControlSystemPreset() );
			++controlPresetCount;
			// Presets wrap both ways by list position, and unlike control systems, index 0 is a
			// normal choice.
			if (controlPresetCount >= navHandler.ControlPresets.Count) {
				controlPresetCount = 0;
			}
			eControlSystem_Preset selectedEnum = navHandler.ControlPresets[controlPresetCount].PresetEnum;
			navHandler.SetControlPreset( selectedEnum, navHandler.mCurrentControlSystemPresetInverted );
			
			if(CurrentControlLabel != null)
			{
				CurrentControlLabel.text = navHandler.GetControlSystemPreset().ToString();
			}
		}
	}
	
	public void DecrementControlPreset()
	{
		DinoNavigationHandler navHandler = mCurrentBehavior.gameObject.GetComponent<DinoNavigationHandler>();
		if (navHandler != null) {
			int controlPresetCount = navHandler.GetPresetIndex( navHandler.GetControlSystemPreset() );
			--controlPresetCount;
			if (controlPresetCount < 0 ) {
				controlPresetCount = navHandler.ControlPresets.Count - 1;
			}
			eControlSystem_Preset selectedEnum = navHandler.ControlPresets[controlPresetCount].PresetEnum;
			navHandler.SetControlPreset( selectedEnum, navHandler.mCurrentControlSystemPresetInverted );
			
			if(CurrentControlLabel != null)
			{
				CurrentControlLabel.text = navHandler.GetControlSystemPreset().ToString();
			}
		}
	}

	public void ToggleInvert()
	{
		DinoNavigationHandler navHandler = mCurrentBehavior.gameObject.GetComponent<DinoNavigationHandler>();
		if (navHandler != null) {
			// The same preset is applied again so the flipped flag takes effect; the label is not
			// changed.
			navHandler.mCurrentControlSystemPresetInverted = !navHandler.mCurrentControlSystemPresetInverted;
			navHandler.SetControlPreset( navHandler.GetControlSystemPreset(), navHandler.mCurrentControlSystemPresetInverted );
		}
	}
	
	public bool IsPlayer(GameObject gameObject)
	{
		// Compares against the static mPlayer, which SetPlayerByType updates on each change of
		// dinosaur.
		return (gameObject == mPlayer);
	}
}
