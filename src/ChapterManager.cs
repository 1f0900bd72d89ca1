using UnityEngine;
using System;
using System.Collections;
using System.Collections.Generic;



/// <summary>
/// Runs the day and chapter flow: starting each day, chapter completion with a storybook photo and
/// e-mail, the end-of-chapter celebration, and the return to the front end.
/// </summary>
public class ChapterManager : CalletorBehaviour
{
	//The Day # Right now for instructions
	public int CurrentDay { get; set; }
	// singleton
	private static ChapterManager sChapterManager;
	
	// Whether the player has just completed a chapter
	public bool mChapterCompleted = false;
	bool mDayStarted = false;
	CameraMode mPreCelebCameraMode;
	bool bChapterOverCelebrations = false;
	float ChapterOverTimer = 0f;
	bool mWaitTillActiveNotificationFinish = false;
	readonly string DEFAULT_CHAPTER_OVER_MESSAGE = "And they all lived happily ever after";
	private float mDelayToActiveExplorationUI = 4f;
	
	public static ChapterManager Get()
	{
		return sChapterManager;
	}
	
	protected void Awake()
	{
		base.Awake();
	
		// Keeps the first ChapterManager; a later duplicate removes only this component and
		// returns before taking over the singleton.
		if(sChapterManager != null && sChapterManager != this)
		{
			DebugUtils.LogWarning("ChapterManager - we were instantiating a second copy of ChapterManager, so destroying this instance");
			DestroyImmediate(this, true);
			return;
		}
		sChapterManager = this;
	}
		
	//Start Day (usually 0)
	public void StartDay(int iDay)
	{
		DebugUtils.LogMessage(MessageFilter.Game,  "ChapterManager:StartDay" );
		
		CurrentDay = iDay;
		
		//Some more days have started
		mDayStarted = true;
		
		// Reset the player's nurturing values
		PlayerManager.Get().PlayerBehavior.ResetNurturingValues();
		
		// Should we do first day things or start a day from the middle stuff?
		if( iDay == 0  )
			StartFirstDay();
		else
			StartSubsequentDay();
		
		NightTimeController.Get.StartDay();
		
		// Need to wait to enable it here as player dinosaur needs to be activated before sending the fx traits
		if( StorybookCaptionManager.Get() == null )
			return;
		
		StorybookCaptionManager.Get().HaveSentStoryBookCustomization = false;
	}
	
	public void DayEnded()
	{
		mDayStarted = false;
	}
	
	public void ResetDay()
	{
		DebugUtils.LogMessage(MessageFilter.Game,  "ChapterManager:ResetDay" );
		
		//Increase which day is being triggered
		CurrentDay ++;
		 
		// After the last day the chapter completes instead of starting a new day; e.g. with
		// DayCount 3, leaving day 2 makes CurrentDay 3 and completes it.
		if( CurrentDay < NightTimeController.Get.DayCount  )
			StartDay(CurrentDay);
		else
			ChapterComplete();
	}
	
	public Chapter GetCurrentChapter()
	{
		Chapter currentChapter = BRIMENIXInteractionManager.Get().chapters[StorybookManager.Get.CurrentChapter];			
		return currentChapter;
	}
	
	public Chapter GetChapter( int iChapter )
	{
		if ( iChapter < BRIMENIXInteractionManager.Get().chapters.Count )
			return BRIMENIXInteractionManager.Get().chapters[iChapter];			
		
		return null;
	}
	
	public void ChapterComplete()
	{
		DebugUtils.LogMessage(MessageFilter.Game,  "ChapterManager:ChapterComplete" );
		
		// Guards against a second screenshot and e-mail for the same chapter; ReturnToMenu clears
		// the flag.
		if( mChapterCompleted )
		{
			DebugUtils.LogMessage(MessageFilter.Game, "Chapter was already complete! (should this happen?)" );
			return;
		}
		
		List<Transform> photoTargets = new List<Transform>();
			
		//Take photo for storybook
		StorybookEntryMetaData meta = new StorybookEntryMetaData();
			
		//The caption on the storybook will depend on whether the chapter was won or not
		string caption = GetChapterWinCaption();

		// The lose caption replaces the win caption whenever the chapter achievement was not
		// achieved.
		if( ! AchievementManager.Get.mChapterAchievement.Achieved )
		{
			caption = GetChapterLoseCaption();	
		}
			
		meta.StorybookEvent = eStorybookEvent.eVisual;
		meta.StorybookItem = eInteractionType.eNarrativeEvent;
		//There isn't an Eats Nursery, and there doesn't need to be--we only want 
		//this event to show up in the Everything tab.
		StorybookManager.Get.TakeScreenShot(caption, 0f, photoTargets, meta, true, true);
		
		// Set before the e-mail and menu steps, so a repeat call returns early even if those steps
		// fail.
		mChapterCompleted = true;
		
		//The EmailManager.Get singleton ensures that there is an EmailManager, but it'll create two, so this is a temporary fix
		DebugUtils.AssertMessage(EmailManager.Get != null, " EmailManager.Get is null ");
		if ( EmailManager.Get != null )
		{
			EmailManager.Get.SendNewStoryBookEmailForActivePlayer();		
		}

		NightTimeController.Get.StartDay();
		
		//Straight to the menu now	
		ReturnToMenu();
	}
		
	public void ReturnToMenu()
	{
		// What the day started ends with it: its timed steps, the HUD's coming in and Darwin's talk.
		CancelInvoke();
		StopCoroutine("BringExplorationUIIn");
		BRIMENIXInteractionManager.Get().BubbleTextBoxClosed -= ShowExplorationUI;
		BRIMENIXInteractionManager.Get().StopTalking();
		HideChapterText();
		// The chapter index moves on before saving, so the saved storybook data holds the next
		// chapter.
		StorybookManager.Get.CurrentChapter++;
		StorybookManager.Get.SaveStorybookData();
		mChapterCompleted = false;
		
		MusicManager.Get().StartCoroutine("ReturnToMenu");
		SceneManager.Get.LoadFrontEndLevel(true);
	}

	/// <summary>
	/// Timed sequence from this call: description at 6 s, titles hidden at 10 s, Darwin at 11 s.
	/// </summary>
	public void DisplayChapterTitle()
	{
		ChapterNameLabelRoot.Get.Show(true);

		//show the book descrption after 6 second
		Invoke("ShowBookDescription", 6);

		//and hide the chapter round titles after 6+4s
		Invoke("HideChapterText", 10);

		// Invoke BRIMENIX after the message, so no message pile up, currently BRIMENIX trigger by BrimenixChapterEnd in explorationUIMenuHandler
		Invoke("ShowDarwin", 11);
     }
	
	public void ShowDarwin()
	{
		Chapter currentChapter = GetCurrentChapter();
		
		// hack - don't do this for Mission 1 (index 0)
		if( currentChapter.index == 0 )
		{
			DebugUtils.LogMessage( "NOT playing the Darwin text for this mission because it was blocking the other intro text." );
			StartCoroutine("BringExplorationUIIn");
			return;
		}
		
		string brimenixBubbleText = StorybookTextData.Append(currentChapter.description);
		string brimenixPointedBubbleText = StorybookTextData.Append(currentChapter.pointedDescription);
		
		// ShowExplorationUI unsubscribes itself, so the handler runs once per bubble.
		BRIMENIXInteractionManager.Get().BubbleTextBoxClosed += ShowExplorationUI;
		BRIMENIXInteractionManager.Get().SummonDarwinAndSpeak(brimenixBubbleText, brimenixPointedBubbleText);		
	}
	

	public void ShowBookDescription()
	{
		BookDescription.Get.Show(true);
	}
	
	public void HideChapterText()
	{
		ChapterNameLabelRoot.Get.Show(false);
		MenuManager.Get.ExplorationUI.IsChapterDescriptionLocked = true;
	}
	
	public void DisplayChapterOverMessage()
	{
		DebugUtils.LogMessage("DisplayChapterOverMessage:DisplayChapterOverMessage");

		// Only the final day (DayCount-1) shows the chapter-over text; earlier days return with
		// nothing changed.
		if( CurrentDay < NightTimeController.Get.DayCount-1)
		   {
			DebugUtils.LogMessage("DisplayChapterOverMessage:Not Last Day Yet");
			return;
		   }
		   
		DebugUtils.LogMessage("DisplayChapterOverMessage:Last day!");
		
		ExplorationUIMenuHandler.Get.HideAllButTitle();
		ChapterNameLabelRoot.Get.Title.text = GetChapterOverMessage();
		ChapterNameLabelRoot.Get.Title.gameObject.SetActive(true);
		
	}
	
	public void OnFrontEndSceneLoaded()
	{
		Debug.Log("Got Here!!!");		
	}
	
	private void HideChapterName()
	{
		ChapterNameLabelRoot.Get.Show(false);
	}
	
	public void OnGameSceneLoaded()
	{
		HideChapterName();
		StartDay(0);
	}
	
	//Chapter caption methods
	public string GetChapterStartCaption()
	{
		return GetCurrentChapter().startCaption;
	}
	
	public string GetChapterWinCaption()
	{
		return GetCurrentChapter().winCaption;
	}
	
	public string GetChapterLoseCaption()
	{
		return GetCurrentChapter().loseCaption;
	}
	
	/// <summary>
	/// Locks control and movement, plays the achievement loop and switches to the chase camera,
	/// saving the previous mode for ChapterOver_Resume.
	/// </summary>
	public void DelaiedChapterOver_Celebration()
	{
		ExplorationUIMenuHandler.Get.ShowChapterCompleteNotification();
		
		ControlSystem.IsControlLocked = true;
		PlayerManager.Get().PlayerBehavior.GetNavMeshAgent().speed = 0f;
		PlayerManager.Get().PlayerBehavior.SetBehaviorMove(false);
		PlayerManager.Get().PlayerBehavior.DoAchievementLoop();
		mPreCelebCameraMode = CameraManager.Get().GetCameraMode();
		CameraManager.Get().SetCameraMode(CameraMode.ChaseGameCamera);
		
		bChapterOverCelebrations = true;
	}
	
	public void ChapterOver_Celebration()
	{
		// Only sets a flag; Update starts the celebration once the player is under control and no
		// notification is playing.
		mWaitTillActiveNotificationFinish = true;
	}
	
	public void ChapterOver_Resume()
	{
		PlayerManager.Get().PlayerBehavior.FinishAchieveLoop();
		
		ControlSystem.IsControlLocked = false;
		PlayerManager.Get().PlayerBehavior.GetNavMeshAgent().speed = 0f;
		PlayerManager.Get().PlayerBehavior.SetBehaviorMove(true);
		CameraManager.Get().SetCameraMode(mPreCelebCameraMode);
		ChapterOverTimer = 0f;
		bChapterOverCelebrations = false;
		
		ExplorationUIMenuHandler.Get.ShowChapterCompleteDialog();
	}
	
	public void PostTaleEvent( eTaleType taleType )
	{
		// GetChapter returns null for an index past the last chapter, which makes this line throw.
		string currentChapter = GetChapter( StorybookManager.Get.CurrentChapter ).chapterTitle;
		
		AnalyticsManager.Get.LogTaleEvent(taleType, currentChapter);
	}
	
	public void SetPlayerAsleep()
	{
		//Move dinosaur over their sleeping spot
		
		//Get player dinosaur type enum
		PlayerManager.DinosaurType playerType = PlayerManager.Get().PlayerBehavior.DinosaurType;
		
		//Find their nest
		//This only exists temporarily, so it will return none once this behavior has been persisted
		List<Pickup> nests = NurturingResourceManager.Get().GetResourcesOfType(eInteractionType.eNest);
		
		// Every nest matching the player's type moves the player, so the last match decides the
		// position; with no match the player stays put but still goes to sleep.
		foreach ( Pickup nest in nests )
		{
			if(nest.DinosaurType == playerType)
			{
				PlayerManager.Get().PlayerBehavior.WarpNavMeshAgentPosition(nest.transform.position);	
				
				Vector3 newDir = nest.transform.rotation.eulerAngles;
				// The player faces 45 degrees past the nest's yaw.
				newDir.y += 45f;
				//rotate player to direction facing nest
				PlayerManager.Get().PlayerBehavior.SetRotation(Quaternion.Euler(newDir));
			}
		}
		
		//Set sleep behavior
		PlayerManager.Get().PlayerBehavior.SleepBehavior = true;
	}
	
	void PutPlayerAtStartingPosition()
	{
		//Find where they were resting last time
		string pickupName = PlayerManager.Get().PlayerBehavior.DinosaurType.ToString();
		pickupName = pickupName.ToLower();
		pickupName += "startpos";
		GameObject startPosObj = GameObject.Find(pickupName);
		if ( startPosObj != null )
		{
			//Unity3.5 - using warp
			PlayerManager.Get().PlayerBehavior.WarpNavMeshAgentPosition(startPosObj.transform.position);			
			PlayerManager.Get().PlayerBehavior.SetRotation(startPosObj.transform.rotation);
			CameraManager.Get().ResetCamera();
		}
		
	}
	
	void ShowExplorationUI(object sender, EventArgs args)
	{
		BRIMENIXInteractionManager.Get().BubbleTextBoxClosed -= ShowExplorationUI;
		
		PadSlider.Get.TweenIntoScreen();
		MenuManager.Get.ExplorationUI.IsChapterDescriptionLocked = false;

		if(UserProfileManager.Get.IsArchieHatched() == true){
			MenuManager.Get.ShowMenuByType(MenuManager.MenuType.ExplorationUI);
		}
	}
	
	System.Collections.IEnumerator BringExplorationUIIn()
	{
		yield return new WaitForSeconds(mDelayToActiveExplorationUI);
		
		MenuManager.Get.ExplorationUI.IsChapterDescriptionLocked = false;

		// Only where nothing shows: not over a playing cutscene or another menu, nor again.
		if(UserProfileManager.Get.IsArchieHatched() == true && !MenuManager.Get.IsAnyMenuShown() && CutsceneManager.Get.GetCurrentlyPlayingCutscene() == null){
			MenuManager.Get.ShowMenuByType(MenuManager.MenuType.ExplorationUI);
		}

		yield return 1;
	}
	
	string GetChapterOverMessage()
	{
		DebugUtils.LogMessage("GetChapterOverMessage: serving up default, need more logic here!");
		return DEFAULT_CHAPTER_OVER_MESSAGE;
	}
	
	void ChapterOver_Update()
	{
		ChapterOverTimer += Time.deltaTime;
		DebugUtils.LogMessage("ChapterTimer = " + ChapterOverTimer);
		// Celebration lasts 9 seconds of accumulated frame time, then resumes play and resets the
		// timer.
		if(ChapterOverTimer >= 9f)
		{
			ChapterOver_Resume();
		}
	}
	
	void Update()
	{
		// The pending celebration takes priority; the celebration timer only advances once nothing
		// is pending.
		if(mWaitTillActiveNotificationFinish == true && IsPlayerUnderControl())
		{
			NotificationMessageQueue messageQueue = ExplorationUIMenuHandler.Get.NotificationQueue;
			
			if(!messageQueue.IsNotificationOnPlay())
			{
				mWaitTillActiveNotificationFinish = false;
				DelaiedChapterOver_Celebration();	
			}
			
		}
		else if(bChapterOverCelebrations == true)
		{
			ChapterOver_Update();	
		}
	}
	
	void StartFirstDay()
	{
		// Put player at their starting spot
		PutPlayerAtStartingPosition();
		
		AchievementManager.Get.SetChapterAchievement(StorybookManager.Get.CurrentChapter);
		
		//Set up storybook text data for display
		StorybookTextData.Get().SetName(PlayerManager.Get().PlayerBehavior.DinoName);
		StorybookTextData.Get().SetGender(PlayerManager.Get().PlayerBehavior.DinoGender);
		
		//Populate chapter title and fade it off the screen
		Chapter currentChapter = GetCurrentChapter();
		string chapterTitle = StorybookTextData.Append(currentChapter.chapterTitle);
		string description = StorybookTextData.Append(currentChapter.description);
		
		//Create storybook for this chapter
		StorybookManager.Get.CreateStorybook( currentChapter.index, PlayerManager.Get().PlayerBehavior.DinosaurType );
		
		ChapterNameLabelRoot.Get.Title.text = chapterTitle;			
		ChapterNameLabelRoot.Get.Description.text = description;
		BookDescription.Get.Configure(currentChapter.index, description);
		// The title shows 10 s after the day starts, so the whole intro finishes 21 s in.
		Invoke("DisplayChapterTitle", 10);
		
	}
	
	void StartSubsequentDay()
	{
		//Reset to inactive state so that we can have some visuals start things
		NurturingIconHandler.Get().DestroyCurrentRouter();
		CameraManager.Get().ResetCamera();
		
		// Waking the player is delayed by one second.
		Invoke("SetPlayerAwake", 1f);
		
		MenuManager.Get.ExplorationUI.NotificationQueue.ShowInformationNotification(StorybookTextData.Append(TextManager.Get.RequestText("GOOD_MORNING")));
		MenuManager.Get.ExplorationUI.HandleUIOnDayStart();
		
		MusicManager.Get().PlayExploreMusic();
	}
	
	void SetPlayerAwake()
	{
		PlayerManager.Get().PlayerBehavior.StopBehavior = true;
	}
	
	bool IsPlayerUnderControl()
	{
		if(InputManager.Get().IsInputLocked == true 
		   || ControlSystem.IsControlLocked == true)
			return false;
		
		return true;
	}

}
