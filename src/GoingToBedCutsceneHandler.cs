/*
 * End-of-day cutscene. Play starts the base cutscene, shows only the bedtime dinosaur matching the
 * player's type, updates the day-end UI and marks the player as asleep. When the camera animation
 * ends, HandleCutsceneFinished ends the cutscene, resets the day and restores the audio listener.
 */
using UnityEngine;

public class GoingToBedCutsceneHandler : CutsceneHandler
{
	void Start()
	{
		// All bedtime dinosaurs start hidden; Play reveals the one matching the player.
		DinoID[] dinos = GetComponentsInChildren<DinoID>(true);

		foreach(DinoID dino in dinos)
		{
			dino.gameObject.SetActive(false);
		}
	}

	public override void HandleCutsceneFinished ()
	{
        SetCutsceneFinished(); 
        ChapterManager.Get().ResetDay();
        // Requires a CutsceneSoundHandler on the same object, gathered by InitialiseCutScene.
        mSoundHandler.EnableListener();        
		// Blocks replays only when PlayOnlyOnce is set.
		mIsCutScenePlayed = true;
	}
	
	public void Play()
	{
        DebugUtils.LogMessage("GoingToBedCutsceneHandler:DisplayChapterOverMessage");
        PlayCutScene();
        
		PlayerManager.DinosaurType playerCharacter =  PlayerManager.Get().PlayerBehavior.DinosaurType;
		
		DinoID[] dinos = GetComponentsInChildren<DinoID>(true);
		foreach(DinoID dino in dinos)
		{			
			bool enableObject = (dino.DinosaurType == playerCharacter);
			dino.gameObject.SetActive(enableObject);
		}
        
		MenuManager.Get.ExplorationUI.HandleUIOnDayEnd();
		MenuManager.Get.ExplorationUI.NotificationQueue.ShowInformationNotification(StorybookTextData.
															Append(TextManager.Get.RequestText("GOOD_NIGHT")));		
		// Update the end of day stats before it is reset
		ChapterManager.Get().SetPlayerAsleep();
	}
}
