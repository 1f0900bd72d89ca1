/*
 * Runs the egg-hatching cutscene for one dinosaur type, using DinoHatchingID children tagged with
 * a type and an element role. Play activates the chosen type's elements, puts the player dinosaur
 * under static control and starts a coroutine that watches the camera animation. After
 * TriggerCameraPause, Update freezes that animation until the egg has been tapped, then resumes
 * it, keeping the player pinned to the character element every frame. When the camera clip wraps,
 * the naming popup opens, and either of its callbacks runs HandleAnimationFinished, which restores
 * control, saves the hatch and hides everything except the remaining eggs.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class HatchingCutsceneHandler : CutsceneHandler
{
	/// <summary>
	/// Set in Awake; Get returns null before any instance has woken.
	/// </summary>
	private static HatchingCutsceneHandler sHatchingCutsceneHandler;
	/// <summary>
	/// Filled in Awake from the scene's active EggCutsceneTrigger objects; both egg-visibility
	/// loops and FindEggCutsceneTrigger read it.
	/// </summary>
	public EggCutsceneTrigger[] mEggCSArray;
	private bool bIsPlaying = false;
	/// <summary>
	/// Set once the taps are done, so the resume block in Update runs only once per playthrough.
	/// </summary>
	private bool mPlayout = false;
	private bool mCamTrigger = false;
	private bool mCameraPaused = false;
	private Animation mCamAnim;
	private HatchableEgg mEgg;
	private GameObject mAnimEgg;
	private PlayerManager.DinosaurType mID;
	/// <summary>
	/// HandleAnimationFinished does not clear this, so PutCameraBehind, invoked a quarter second
	/// later, can still read its rotation.
	/// </summary>
	private GameObject mSpawnPoint;

	public PlayerManager.DinosaurType mCurrentlySpawningDinoType;

	public static HatchingCutsceneHandler Get()
	{
		return sHatchingCutsceneHandler;
	}

	/// <summary>
	/// Only usable between Play and HandleAnimationFinished, which clears mCamAnim.
	/// </summary>
	public Camera GetCutsceneCamera()
	{
		return mCamAnim.GetComponent<Camera>();
	}

	protected override void Awake()
	{
		base.Awake();
		sHatchingCutsceneHandler = this;

		mEggCSArray = UnityEngine.Object.FindObjectsOfType<EggCutsceneTrigger>();
	}

	void Start()
	{
		InitialiseCutScene();
	}

	void Update()
	{
		// The first frame after TriggerCameraPause freezes every camera animation state at speed 0
		// and registers the egg for taps; later frames poll the tap count.
		if (bIsPlaying)
		{
			if (mCamTrigger)
			{
				if (!mCameraPaused)
				{
					foreach (AnimationState state in mCamAnim)
					{
						state.speed = 0;
					}

					if (mEgg != null)
					{
						mEgg.Register();
					}
					mCameraPaused = true;
					CutsceneMenu.Get.SetActiveTapToHatchNotification(true);
				}
				else
				{
					if (mEgg && !mPlayout)
					{
						// The tap hint is hidden as soon as the first tap lands.
						if (mEgg.GetTapCount() >= 1)
						{
							CutsceneMenu.Get.SetActiveTapToHatchNotification(false);
						}

						// The count must equal NumTaps exactly; then the static egg prop is
						// swapped for the animated one, the camera resumes at speed 1, music
						// starts and the cutscene camera becomes the audio listener.
						if (mEgg.GetTapCount() == mEgg.NumTaps)
						{
							mEgg.gameObject.SetActive(false);
							mAnimEgg.SetActive(true);
							mEgg.Unregister();

							foreach (AnimationState state in mCamAnim)
							{
								state.speed = 1f;
							}

							mSoundHandler.gameObject.SetActive(true);
							mSoundHandler.Playmusic();
							mCamAnim.gameObject.GetComponent<AudioListener>().enabled = true;
							mPlayout = true;
						}
					}
				}
			}
			// On every playing frame the player dinosaur is snapped to the animated character
			// element, and the static controller gets that frame's displacement as its velocity so
			// the movement animation follows.
			DinoHatchingID[] hatchingIds = GetComponentsInChildren<DinoHatchingID>(true);
			foreach (DinoHatchingID hatchId in hatchingIds)
			{
				if (hatchId.DinosaurType == mID && (hatchId.CutsceneElement == HatchCutsceneElement.eCharacter))
				{
					DinoBehavior dino = PlayerManager.Get().PlayerBehavior;
					Vector3 oldDinoPos = dino.transform.position;
					dino.transform.position = hatchId.transform.position;
					dino.transform.rotation = hatchId.transform.rotation;

					Vector3 dif = hatchId.transform.position - oldDinoPos;
					dino.GetNavigationHandler().StaticController.mVelocity = dif;
					// A step longer than 0.1 units counts as moving: a 0.3 step gives speed 1, and
					// a 0.05 step gives 0.1.
					dino.GetNavigationHandler().StaticController.mSpeed = dif.magnitude > 0.1f ? 1f : 0.1f;
				}
			}
		}
	}

	/// <summary>
	/// The chosen type must have a camera element among the children, because the coroutine started
	/// below reads mCamAnim before its first yield.
	/// </summary>
	public void Play(PlayerManager.DinosaurType eID)
	{
		MenuManager.Get.ShowMenuByType(MenuManager.MenuType.Cutscene);
		PlayerManager.Get().OnHideFeelingTemporarily(EventArgs.Empty);

		PlayCutScene();
		mCurrentlySpawningDinoType = eID;
		DinoHatchingID[] hatchingIds = GetComponentsInChildren<DinoHatchingID>(true);

		// Elements of other types are deactivated; for the chosen type, each role is handled by
		// its own check below.
		foreach (DinoHatchingID hatchId in hatchingIds)
		{
			if (hatchId.DinosaurType == eID)
			{
				if (hatchId.CutsceneElement == HatchCutsceneElement.eCharacter)
				{
					hatchId.gameObject.SetActive(true);

					// disable DinoBehavior for the hatching Dino
					PlayerManager.Get().PlayerBehavior.SetBehaviorMove(false);
					PlayerManager.Get().PlayerBehavior.WarpNavMeshAgentPosition(
								hatchId.gameObject.transform.position);
					PlayerManager.Get().PlayerBehavior.SetRotation(
								hatchId.gameObject.transform.rotation);

					// set the navigation handler to static so we can animate it.
					DinoNavigationHandler navigationHandler = PlayerManager.Get().PlayerBehavior.GetNavigationHandler();
					if (navigationHandler != null)
					{
						navigationHandler.SetControlMethod(eControlSystem.eStatic);
						navigationHandler.GetNavMeshAgent().velocity = Vector3.zero;
						navigationHandler.GetNavMeshAgent().speed = 0;
						navigationHandler.GetControlSystem().SetMaxSpeed(1.0f);
					}
				}
				if (hatchId.CutsceneElement == HatchCutsceneElement.eCamera)
				{
					mCamAnim = hatchId.gameObject.GetComponent<Animation>();
					mCamAnim.gameObject.SetActive(true);

					Camera cam = mCamAnim.GetComponent<Camera>();

					// lets make sure the camera is active
					cam.depth = -1f;
				}
				if (hatchId.CutsceneElement == HatchCutsceneElement.eEggProp)
				{
					mEgg = hatchId.GetComponent<HatchableEgg>();
				}
				if (hatchId.CutsceneElement == HatchCutsceneElement.eAnimatedEgg)
				{
					mAnimEgg = hatchId.gameObject;
				}
				if (hatchId.CutsceneElement == HatchCutsceneElement.eSoundHandler)
				{
					// The main camera's listener is turned off so only the cutscene is heard;
					// HandleAnimationFinished gives listening back through the sound handler.
					CameraManager.MainCamera.GetComponent<AudioListener>().enabled = false;
					mSoundHandler = hatchId.gameObject.GetComponent<CutsceneSoundHandler>();
					mSoundHandler.SetCutsceneHandler(this);
				}
				if (hatchId.CutsceneElement == HatchCutsceneElement.eSpawnPoint)
				{
					mSpawnPoint = hatchId.gameObject;
				}
			}
			else
			{
				hatchId.gameObject.SetActive(false);
			}
		}

		// Started after the loop so that mCamAnim is already set; the flags below are reset
		// afterwards, which works because the coroutine's code before its first yield reads none
		// of them.
		StartCoroutine(WaitUntilAnimationIsFinished());
		mCamTrigger = false;
		bIsPlaying = true;
		mCameraPaused = false;
		mID = eID;
	}

	/// <summary>
	/// Shows each egg prop whose type has a trigger still holding an egg, and hides every other
	/// hatching element, including all non-egg roles.
	/// </summary>
	public void ActivateEggs()
	{
		DinoHatchingID[] hatchingIds = GetComponentsInChildren<DinoHatchingID>(true);
		// show or hide dinosaurs
		foreach (DinoHatchingID hatchId in hatchingIds)
		{
			bool hiddenEgg = false;
			if (hatchId.CutsceneElement == HatchCutsceneElement.eEggProp)
			{
				foreach (EggCutsceneTrigger trigger in mEggCSArray)
				{
					if (trigger.bHasEgg && trigger.ID.DinosaurType == hatchId.DinosaurType)
					{
						hiddenEgg = true;
					}
				}
			}

			hatchId.gameObject.SetActive(hiddenEgg);
		}
	}

	public void TriggerCameraPause()
	{
		mCamTrigger = true;
	}

	public void TriggerCharacterAchievement()
	{

	}

	public override void HandleCutsceneFinished()
	{ }

	/// <summary>
	/// Reached from the naming popup's submit or exit callback.
	/// </summary>
	public void HandleAnimationFinished()
	{
		DinoNavigationHandler navigationHandler = PlayerManager.Get().PlayerBehavior.GetNavigationHandler();
		if (navigationHandler != null)
		{
			// A max speed of zero plus Tank_Controller.SetStopped leaves the player standing still
			// under tank control.
			navigationHandler.GetControlSystem().SetMaxSpeed(0f);
			navigationHandler.SetControlMethod(eControlSystem.eTankControl);
			navigationHandler.Tank_Controller.SetStopped();
		}

		bIsPlaying = false;
		mPlayout = false;
		mCamTrigger = false;
		mCameraPaused = false;
		mCamAnim.GetComponent<AudioListener>().enabled = false;
		mCamAnim = null;
		mEgg = null;
		mAnimEgg = null;
		mID = PlayerManager.DinosaurType.None;
		mSoundHandler.EnableListener();
		mSoundHandler = null;

		// Read before SetDinoAsHatched and the profile save below, so it reflects the profile as
		// it stood when the cutscene ended.
		bool unlockingNewDino = !UserProfileManager.Get.IsArchieHatched();

		DinoBehavior dino = PlayerManager.Get().GetDinoByType(mCurrentlySpawningDinoType);
		// If a dinosaur exists for the spawned type, it is woken at the spawn point and its hatch
		// is saved; otherwise the exploration menu is shown directly.
		if (dino != null)
		{
			dino.gameObject.SetActive(true);
			dino.WarpNavMeshAgentPosition(mSpawnPoint.transform.position);
			PlayerManager.Get().SetDinoAsHatched(mCurrentlySpawningDinoType);
			UserProfileManager.Get.SaveUserProfiles();
			MenuManager.Get.ForceSetPreviousMenuType(MenuManager.MenuType.ExplorationUI);
			TutorialUIManager.Get().TriggerTutorialEvent(TutorialUIManager.Events.FirstTimeInGame);
			PadSlider.Get.TweenIntoScreen();
		}
		else
			MenuManager.Get.ShowMenuByType(MenuManager.MenuType.ExplorationUI);

		DinoBehavior original = navigationHandler.GetComponent<DinoBehavior>();
		DebugUtils.AssertMessage((original != null), "dino must not be empty");
		// Only when unlockingNewDino is false does the player dinosaur greet the hatchling and the
		// eHatch achievement count; otherwise the camera is reset after 0.25 seconds.
		if (!unlockingNewDino)
		{
			original.OnArrivedAtFriend(dino);
		}

		// Same rule as ActivateEggs: only egg props whose trigger still holds an egg stay visible.
		DinoHatchingID[] hatchingIds = GetComponentsInChildren<DinoHatchingID>(true);

		// hide eggs, as they are still around.
		foreach (DinoHatchingID hatchId in hatchingIds)
		{
			bool active = false;
			if (hatchId.CutsceneElement == HatchCutsceneElement.eEggProp)
			{
				foreach (EggCutsceneTrigger trigger in mEggCSArray)
				{
					if (trigger.ID.DinosaurType == hatchId.DinosaurType && trigger.bHasEgg)
					{
						active = true;
					} // if trigger
				} // foreach trigger
			} // if egg prop
			hatchId.gameObject.SetActive(active);
		} // foreach hatchId

		SetCutsceneFinished();
		mIsCutScenePlayed = true;

		if (!unlockingNewDino)
		{
			AchievementManager.Get.IncrementInteractionAchievement("eHatch", 1);
		}
		else
		{
			Invoke("PutCameraBehind", 0.25f);
		}

		// Pairs with OnHideFeelingTemporarily in Play.
		PlayerManager.Get ().OnShowTemporarilyHiddenFeeling (EventArgs.Empty);
	} // void HandleAnimationFinished()

	/// <summary>
	/// Turns the player to face the spawn point's direction, returns the camera to its default mode
	/// and resets it.
	/// </summary>
	public void PutCameraBehind()
	{
		PlayerManager.Get().PlayerBehavior.SetRotation(mSpawnPoint.transform.rotation);
		CameraManager.Get().SetCameraMode(CameraManager.Get().DefaultCameraMode);
		CameraManager.Get().ResetCamera();
		
		ChapterManager.Get().ShowDarwin();
	}

	/// <summary>
	/// Returns the first trigger of the given type, or null when none matches.
	/// </summary>
	public EggCutsceneTrigger FindEggCutsceneTrigger(PlayerManager.DinosaurType xType)
	{
		foreach (EggCutsceneTrigger trigger in mEggCSArray)
		{
			if (trigger.ID.DinosaurType == xType)
			{
				return trigger;
			}
		}

		return null;
	}

	/// <summary>
	/// Also searches inactive children, and returns the first element matching both type and role,
	/// or null.
	/// </summary>
	public GameObject GetHatchingCutsceneElement(PlayerManager.DinosaurType dinoType, HatchCutsceneElement hatchID)
	{
		DinoHatchingID[] hatchingIds = GetComponentsInChildren<DinoHatchingID>(true);
		foreach (DinoHatchingID hatchId in hatchingIds)
		{
			if (hatchId.DinosaurType == dinoType && hatchId.CutsceneElement == hatchID)
			{
				return hatchId.gameObject;
			}
		}
		return null;
	}

	/// <summary>
	/// If the clip length is zero, the loop is skipped and the popup opens at once.
	/// </summary>
	IEnumerator WaitUntilAnimationIsFinished()
	{
		string animName = mCamAnim.clip.name;
		if (mCamAnim.animation[animName].length > 0.0f)
		{
			float fLastTime = 0.0f;
			bool bFinished = false;

			while (!bFinished)
			{
				yield return null;

				// the animation is done when the normalised time wraps
				// around to zero
				if (mCamAnim.animation[animName].normalizedTime < fLastTime)
				{
					bFinished = true;
				}

				// Stored after the check so each frame compares against the one before; a drop
				// such as 0.98 to 0.02 ends the loop, while a clip paused at speed 0 holds steady
				// and never does.
				fLastTime = mCamAnim.animation[animName].normalizedTime;
			}
		}
		CameraManager.MainCamera.enabled = true; // Enable Main camera once the cut scene is finished
		ShowNamingPopup(mCurrentlySpawningDinoType);
	}

	/// <summary>
	/// Opens the popup only for the active user's dinosaur of the spawning type; if none is found,
	/// an error is logged and neither callback, so no HandleAnimationFinished, will run.
	/// </summary>
	private void ShowNamingPopup(PlayerManager.DinosaurType mCurrentlySpawningDinoType)
	{
		List<DinoData> _dinoDataList = UserProfileManager.Get.FetchActiveUsersDinos();

		foreach (DinoData _dinoData in _dinoDataList)
		{
			if (_dinoData.mDinoType == mCurrentlySpawningDinoType)
			{
				CutsceneMenu.Get.DinoNamingPopup.ShowPopUp(OnSubmitNamingPopUp, _dinoData.mDinoType, _dinoData.mDinoGender, OnPressExitNamingPopup);

				return;
			}
		}

		DebugUtils.LogError("Oops! - Can not find given Dino Type - Sam");
	}

	/// <summary>
	/// Stores the new name in the profile before copying name and gender to the level dinosaur,
	/// then finishes the same way as the exit button.
	/// </summary>
	private void OnSubmitNamingPopUp(object sender, DinoNamePopUphandler.DinoNamePopUphandlerEventArgs e)
	{
		UserProfileManager.Get.RenameActiveUsersDino(e.DinoType, e.NewDinoName);
		// The level's dinosaur takes the name and gender the child chose.
		DinoBehavior hatchling = PlayerManager.Get().GetDinoByType(e.DinoType);
		hatchling.DinoName = e.NewDinoName;
		hatchling.DinoGender = PlayerManager.Get().DinoDataByDinoType(e.DinoType).mDinoGender;

		// A hack to resolve story book entery have constant cerasinops name.
		// This same name will be used across all the entries and so it reflects the actual name
		if (e.DinoType == PlayerManager.DinosaurType.Cerasinops)
		{
			StorybookTextData.Get().SetName(e.NewDinoName);
			DebugUtils.LogMessage(MessageFilter.Game, "Setting Storybook name: " + e.NewDinoName + " - as this is the first Dino.");
		}
		else
		{
			DebugUtils.LogMessage(MessageFilter.Game, "NOT Setting Storybook name, as this is NOT the first Dino.");
		}

		HandleAnimationFinished();
	}

	private void OnPressExitNamingPopup(object sender, EventArgs e)
	{
		HandleAnimationFinished();
	}
} // class HatchingCutsceneHandler
