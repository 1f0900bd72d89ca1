/*
 * Plays a river-ride cutscene when the player's dinosaur enters the trigger, with extra work
 * chosen by CurrentCutsceneType. Apatosaurus and TrexRiver take a storybook screenshot, while
 * Rapids shows a rider model matching the player and adds camera shake. HandleCutsceneFinished
 * restores the exploration UI, boat music and audio, undoes the Rapids setup and counts the
 * achievement for that type.
 */
using UnityEngine;
using System.Collections.Generic;

public class RiverRideCutsceneHandler : CutsceneHandler
{
	private DinoBehavior mDinoBehavior;
	private CamShake mCamShake;
	void Start()
	{
		// The shake is switched off at start and enabled only while the Rapids cutscene runs.
		if (CurrentCutsceneType == CutsceneType.Rapids)
		{
			CamShake cam = GetComponentInChildren<CamShake>();
			if (cam != null)
			{
				cam.enabled = false;
				mCamShake = cam;
			}
		}
	}

	/// <summary>
	/// Colliders without a DinoBehavior, and NPC dinosaurs, are ignored.
	/// </summary>
	void OnTriggerEnter(Collider other)
	{ 
		DinoBehavior dino = other.GetComponent<DinoBehavior>();
		if (dino == null)
		{
			return;
		}

		if (dino.IsNPC)
		{
			return;
		}

		mDinoBehavior = dino;
		PlayCutScene();

		if (CurrentCutsceneType == CutsceneType.Apatosaurus)
		{
			List<Transform> targetList = new List<Transform>();
			StorybookEntryMetaData metaData = new StorybookEntryMetaData();
			string apatosaurusAnimationCaption = "Saw an Apatosaurus in the river";

			metaData.StorybookEvent = eStorybookEvent.eVisual;
			metaData.StorybookItem = eInteractionType.eSawApatosaurus;

			// Passes an empty target list and zero delay.
			StorybookManager.Get.TakeScreenShot(apatosaurusAnimationCaption, 0.0f, targetList, metaData, true);
		}

		else if (CurrentCutsceneType == CutsceneType.TrexRiver)
		{
			List<Transform> targetList = new List<Transform>();
			StorybookEntryMetaData metaData = new StorybookEntryMetaData();
			string trexAnimationCaption = "Saw a dinosaur on the bridge";

			metaData.StorybookEvent = eStorybookEvent.eVisual;
			metaData.StorybookItem = eInteractionType.eSawTRex;

			StorybookManager.Get.TakeScreenShot(trexAnimationCaption, 0.0f, targetList, metaData, true);
		}
		
		else if (CurrentCutsceneType == CutsceneType.VolcanoRiver)
		{}
		else if (CurrentCutsceneType == CutsceneType.Rapids)
		{
			// Only the eCharacter element of the entering dinosaur's type is shown, so the rider
			// matches the player.
			DinoHatchingID[] hatchingIds = GetComponentsInChildren<DinoHatchingID>(true);
			foreach(DinoHatchingID id in hatchingIds)
			{
				if (id.CutsceneElement == HatchCutsceneElement.eCharacter && id != null)
				{
					if (mDinoBehavior.DinosaurType != id.DinosaurType)
					{
						id.gameObject.SetActive(false);
					}
					else
					{
						id.gameObject.SetActive(true);
					}
				}
			}

			if (mCamShake != null)
			{
				mCamShake.enabled = true;
			}
		}

	}

	public override void HandleCutsceneFinished()
	{
		SetCutsceneFinished();
		// The exploration menu comes back only when the cutscene hid the GUI.
		if (HideGUI)
		{
			MenuManager.Get.ShowMenuByType(MenuManager.MenuType.ExplorationUI);
		}

		MusicManager.Get().FadeUpBoatMusic();
		MasterAudio.UnmuteBus("ASpino");        
		mSoundHandler.EnableListener();
		mIsCutScenePlayed = true;

		if (CurrentCutsceneType == CutsceneType.TrexRiver)
		{
			AchievementManager.Get.IncrementInteractionAchievement("eTRexCutScene", 1);
		}

		else if (CurrentCutsceneType == CutsceneType.Apatosaurus)
		{
			AchievementManager.Get.IncrementInteractionAchievement("eApatosaursCutScene", 1);
			ApatosaurusAnimationHandler.Get().BeginAnimating();
        }
		else if (CurrentCutsceneType == CutsceneType.Rapids)
		{
			// Every character element is hidden again, whichever type was shown.
			DinoHatchingID[] hatchingIds = GetComponentsInChildren<DinoHatchingID>(true);
			foreach(DinoHatchingID id in hatchingIds)
			{
				if (id.CutsceneElement == HatchCutsceneElement.eCharacter && id != null)
				{
					id.gameObject.SetActive(false);
				}
			}

			if (mCamShake != null)
			{
				mCamShake.enabled = false;
			}

			AchievementManager.Get.IncrementInteractionAchievement("eRapidsCutScene", 1);
		}
		else if (CurrentCutsceneType == CutsceneType.VolcanoRiver)
		{
			AchievementManager.Get.IncrementInteractionAchievement("eVolcanoCutScene", 1);
		}
	}
}
