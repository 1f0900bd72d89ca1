using UnityEngine;

public class ExplorationUIMenuHandler : Menu
{
	private const string cMiniMapObjectName = "NJG MiniMap";
	private const float BUTTON_ARROW_UPSIDE_DOWN_TWEEN_LENGTH = 0.4f;
	

	// construction
	public Transform MenuButtonsRoot;
	
	public TweenPosition DinoNameRoot;
	
	public TweenScale[] Leaves;
	
	public int DelayForChapeterObjetive;
	
	public NotificationMessageQueue NotificationQueue;
	
	public UILabel NewlyCollectionsCounter;
	
	public UILabel NewlyAwardCounter;
	
	public GameObject GoBackToTitleScreenPopUp;
	
	public UILabel GoBackToTitleScreenMessage;
	
	public GUIAttractHandler AttaactHandler;
	
    public GameObject BrimeNixDarwinButton;
    
    /// <summary>
    /// The back to home button tween.
    /// </summary>
    public TweenPosition BackToHomeButtonTween;
    
    /// <summary>
    /// The menu buttons position tweens.
    /// </summary>
    public TweenPosition[] MenuButtonsPositionTweens;
    
    /// <summary>
    /// The menu buttons scale tweens.
    /// </summary>
    public TweenScale[] MenuButtonsScaleTweens;
    
    /// <summary>
    /// The friends icon handler. 
    /// </summary>
    public DinoFriendMenuButtons FriendsIconHandler;
    
	TweenPosition[] mMenuButtonsTweens;
	
	private bool mIsNamePanelUp = false;
	
	/// <summary>
	/// Description of the chapter.
	/// </summary>
	private UILabel mChapterDescriptionLabel;
	
	/// <summary>
	/// Whether the menu buttons are open.
	/// </summary>
	private bool mIsMenuButtonsOpen;
	
	private enum TweenDirection
	{
		FORWARD,
		BACKWARD
	}

	private bool mInitialize = false;

	public GameObject MiniMap { get; private set; }

	/// <summary>
	/// Gets or sets a value indicating whether this instance is chapter description locked.
	/// </summary>
	/// <value>
	/// <c>true</c> if this instance is chapter description locked; otherwise, <c>false</c>.
	/// </value>
	public bool IsChapterDescriptionLocked { get; set; }

    static ExplorationUIMenuHandler sInstance;

    public static ExplorationUIMenuHandler Get 
    { 
        get { return sInstance; }
    }

	protected override void Awake()
	{
		base.Awake();
        sInstance = this;		
		// The array also collects inactive children, so buttons hidden at day end can be found and
		// shown again.
		mMenuButtonsTweens = MenuButtonsRoot.GetComponentsInChildren<TweenPosition>(true);
		
		// DinoNameRoot's finish callback drives the leaves once the name panel has arrived.
		DinoNameRoot.eventReceiver = gameObject;
		DinoNameRoot.AddOnFinished( OnFinishTweenNamePanel );
		
		MenuManager.Get.SetExplorationUI( this );
		
		// This needs CutsceneMenu's Awake to have run already, or Get is null here.
		CutsceneMenu.Get.SetActiveTapToHatchNotification(false);
		
			// cache value.
			Transform chapterNameTransform = DinoNameRoot.transform.FindChild( "LabelName" );
			// The chapter text label must be a direct child named "LabelName" under DinoNameRoot.
			DebugUtils.AssertMessage( chapterNameTransform != null , "chapterNameTransform is NULL in ExplorationUIMenuHandler.cs");
			mChapterDescriptionLabel = chapterNameTransform.GetComponent<UILabel>();
			DebugUtils.AssertMessage( mChapterDescriptionLabel != null , "mChapterNameLabel is NULL in ExplorationUIMenuHandler.cs");
	}
	
	public void Start()
	{
		// Finding the minimap happens once. Until Start runs, MiniMap is null, and the day start
		// or end handlers would throw.
		if (!mInitialize)
		{
			Initialize();
		}
	}

	private void Update()
	{
		// The chapter panel is dismissed as soon as the player's dinosaur stops being idle.
		if ( mIsNamePanelUp == true && !PlayerManager.Get().PlayerBehavior.IsIdle() )
		{
			HideNamePanel();
		}
	}
	
	public void HandleUIOnDayEnd()
	{
		AttaactHandler.gameObject.SetActive(false);			
		DinoNameRoot.gameObject.SetActive(false);
		// This also hides the name panel, the leaves, the menu buttons, the minimap and the home
		// popup.
		HideAllButTitle();
		MenuButtonsRoot.gameObject.SetActive(false);
		BrimeNixDarwinButton.SetActive(false);
        FriendsIconHandler.gameObject.SetActive(false);
	}
	
	public void HandleUIOnDayStart()
	{
		AttaactHandler.gameObject.SetActive(true);			
		DinoNameRoot.gameObject.SetActive(true);
        for (int i = 0; i < mMenuButtonsTweens.Length; i++)
        {
            mMenuButtonsTweens[i].gameObject.SetActive(true);
        }
        MiniMap.SetActive(true);
		MenuButtonsRoot.gameObject.SetActive(true);
		BrimeNixDarwinButton.SetActive(true);
        FriendsIconHandler.gameObject.SetActive(true);
	}
	
	public override void Hide()
	{
		base.Hide();

		// The leaves are only reset while the object is still active after base.Hide.
		if ( gameObject.activeSelf )
		{
			// Hide Leaves Immediately.
			HideLeafsImidiately();
		}
	}
	
	public void HideAllButTitle()
	{
		DebugUtils.LogMessage("ExplorationUIMenuHandler:HideAllButTitle");
		
		HideNamePanelImmediately();
		
		HideLeafsImidiately();
		
		for(int i=0; i < mMenuButtonsTweens.Length; i++)
		{
			mMenuButtonsTweens[i].gameObject.SetActive(false);
		}
		
		MiniMap.SetActive(false);
		
		GoBackToTitleScreenPopUp.SetActive(false);
	}


	public override void Show()
	{
		// The counters are refreshed before the base Show makes the menu visible.
		UpdateNotificationButtons();

		base.Show();

		foreach ( TweenScale current in Leaves)
		{
			// The leaf tweens restart from the beginning on every Show, so they always grow in
			// again.
			current.ResetToBeginning();
			current.PlayForward();
		}

		GoBackToTitleScreenPopUp.SetActive(false); 
        ChapterCompletePopup.SetActive( false);
		GoBackToTitleScreenPopUp.SetActive(false); 
			
		// Updates the chapter text even when the panel is not raised.
		mChapterDescriptionLabel.text = StorybookTextData.Append( ChapterManager.Get().GetCurrentChapter().description);

        foreach( TweenPosition tween in MenuButtonsPositionTweens )
        {
            tween.ResetToBeginning();
            tween.PlayForward();
        }
        
        BackToHomeButtonTween.ResetToBeginning();
        BackToHomeButtonTween.PlayForward();
        
        // The menu buttons are treated as closed after Show, so the friend icons are visible.
        // OnToggleMenuButtons relies on this.
        mIsMenuButtonsOpen = false;
        FriendsIconHandler.SetActivate( true );
    }
	
	
	/// <summary>
	/// Shows the name of the pop up.
	/// </summary>
	public void ShowNamePopUp()
	{
		// Avoid showing the pop up on load while the achievement manager
		// hands out the chapter achievement.
		if ( AchievementManager.Get.mChapterAchievement.Achieved == true )
		{
			return;
		}
	
		// While the chapter description is locked, ShowNamePopUp does nothing.
		if ( IsChapterDescriptionLocked == true )
		{
			return;
		}
	
		ShowChapterDescriptionPanel();
	}

	/// <summary>
	/// Updates the notification buttons.
	/// </summary>
	public void UpdateNotificationButtons()
	{
		int awardNotifications = AchievementManager.Get.RecentlyAchieved.RecentAwardsCount;
		// Each counter badge is hidden when its count is 0 or less and shown with the number
		// otherwise. The label's parent object is the badge.
		if ( awardNotifications > 0 )
		{
			NewlyAwardCounter.text = awardNotifications.ToString();
			NewlyAwardCounter.transform.parent.gameObject.SetActive(true);
		} 
		else 
		{
			NewlyAwardCounter.transform.parent.gameObject.SetActive(false);
		}
		
		int collectionNotification = AchievementManager.Get.RecentlyAchieved.RecentCollectionsCount;
		if ( collectionNotification > 0 )
		{
			NewlyCollectionsCounter.text = collectionNotification.ToString();
			NewlyCollectionsCounter.transform.parent.gameObject.SetActive(true);
		} else 
		{
			NewlyCollectionsCounter.transform.parent.gameObject.SetActive(false);
		}
	}

	/// <summary>
	/// Shows the chapter done popup.
	/// </summary>
	public void ShowChapterDonepopup()
	{
		ChapterCompletePopup.gameObject.SetActive( true );
	}
	
	private void Initialize()
	{
		MiniMap = GameObject.Find( cMiniMapObjectName );
		DebugUtils.AssertMessage( MiniMap != null, "EEK! Couldn't find NJG MiniMap" );
		
		mInitialize = true;
	}
	

	private void HideNamePanelImmediately()
	{
		mIsNamePanelUp = false;
	
		DinoNameRoot.ResetToBeginning();
		// The tween is reset and the position is forced to "from", so the panel snaps down without
		// animating.
		DinoNameRoot.transform.localPosition = DinoNameRoot.from;
		
		HideLeafsImidiately();
	}
	
	/// <summary>
	/// Hides the name panel.
	/// </summary>
	private void HideNamePanel()
	{
		// If the panel is already down, this returns, so the reverse tween and the leaves are not
		// replayed.
		if (mIsNamePanelUp == false )
		{	
			return;
		}
	
		mIsNamePanelUp = false;
		DinoNameRoot.PlayReverse();
		
		HideLeafs();
	}	
	
	private void ShowChapterDescriptionPanel()
	{
		// If the panel is already up, this returns, so the forward tween is not restarted.
		if ( mIsNamePanelUp == true )
		{
			return;
		}
		
		mChapterDescriptionLabel.text = StorybookTextData.Append( ChapterManager.Get().GetCurrentChapter().description );
		
		mIsNamePanelUp = true;
		
		if ( DinoNameRoot.gameObject.activeInHierarchy == false )
		{
			DinoNameRoot.gameObject.SetActive( true );
		}
		
		DinoNameRoot.PlayForward();
	}
	

	
	/// <summary>
	/// Hides the leaves immediately.
	/// </summary>
	private void HideLeafsImidiately()
	{
		foreach ( TweenScale current in Leaves )
		{
			current.ResetToBeginning();
			current.transform.localScale = current.from;
		}
	}
	
	private void HideLeafs()
	{
		foreach ( TweenScale current in Leaves )
		{
			current.PlayReverse();
		}
	}
	
	/// <summary>
	/// Called when the name panel tween finishes.
	/// </summary>
	private void OnFinishTweenNamePanel()
	{
		// The same callback fires after both the show and hide tweens, so leaves only play after a
		// show.
		if ( mIsNamePanelUp == true )
		{
			ActivateLeaves();
		}
	}
	
	/// <summary>
	/// Plays the leaves forward.
	/// </summary>
	private void ActivateLeaves()
	{
		foreach ( TweenScale current in Leaves )
		{
			current.PlayForward();
		}
	}
	

    /// <summary>
    /// Shows the chapter complete notification.
    /// </summary>
    public void ShowChapterCompleteNotification()
    {
        // This goes through MenuManager's ExplorationUI rather than this instance, so it depends
        // on SetExplorationUI having been called.
        MenuManager.Get.ExplorationUI.NotificationQueue.ShowChapterNotification( StorybookTextData.Append( TextManager.Get.RequestText( "DINO_TALE_AWARD") ) );
    }

    /// <summary>
    /// The chapter complete popup.
    /// </summary>
    public GameObject ChapterCompletePopup;

    /// <summary>
    /// Shows the chapter complete dialog.
    /// </summary>
    public void ShowChapterCompleteDialog()
    {
        ChapterCompletePopup.SetActive( true );
    }
    
    /// <summary>
    /// Raises the toggle menu buttons event.
    /// </summary>
    public void OnToggleMenuButtons()
    {
        mIsMenuButtonsOpen = !mIsMenuButtonsOpen;
        
        // The friend icons are shown when the menu is closed and hidden when it is open. Showing
        // them waits for the 0.4 second arrow tween, while hiding is immediate.
        FriendsIconHandler.SetActivate( !mIsMenuButtonsOpen, BUTTON_ARROW_UPSIDE_DOWN_TWEEN_LENGTH );
    }
    
/// <summary>
/// Goes the back to title screen.
/// </summary>
	public void GoBackToTitleScreen()
	{
		GoBackToTitleScreenMessage.text = TextManager.Get.RequestText( "GO_BACK_FROM_DINOGAME_TO_TITLE_MESSAGE" );
		GoBackToTitleScreenPopUp.SetActive( true );
		AnalyticsManager.Get.LogEvent( eAnalyticEventType.GAMEPLAY_MENU_HomeButton );
	}
	
	/// <summary>
	/// Both LoadTitleScreen entry points log a different analytics event and then share the same
	/// exit.
	/// </summary>
	public void LoadTitleScreenFromSkipToStoryAfterCompletingIt()
	{
		AnalyticsManager.Get.LogEvent( eAnalyticEventType.GAMEPLAY_Tale_Complete_Popup );
		DebugUtils.LogMessage(MessageFilter.Analytics, "LoadTitleScreenFromSkipToStoryAfterCompletingIt: GAMEPLAY_Tale_Complete_Popup" );
		
		LoadTitleScreen();
	}
	
	public void LoadTitleScreenFromGoHome()
	{
		AnalyticsManager.Get.LogEvent( eAnalyticEventType.TALE_Ended_Home );
		DebugUtils.LogMessage(MessageFilter.Analytics, "LoadTitleScreenFromGoHome: TALE_Ended_Home" );

		LoadTitleScreen();
	}
	
	/// <summary>
	/// Loads the title screen.
	/// </summary>
	public void LoadTitleScreen()
	{
		CloseGoBackPopup();
		CloseGoStoryBookPopup();
	
		// The home button is found by object name and only hidden if that object is active in the
		// scene.
		GameObject homeButton = GameObject.Find("HomeButton");
		if (homeButton != null)
		{
			homeButton.SetActive(false);
		}
		
		// The current night count is saved as the chapter day before the bedtime cutscene starts.
		ChapterManager.Get().CurrentDay = NightTimeController.Get.DayCount;
		MiniMapManager.Get.ShowMiniMap(false);
		
		NightTimeController.Get.PlayBedTimeCutscene();
	}
	
	/// <summary>
	/// Closes the go back popup.
	/// </summary>
	public void CloseGoBackPopup()
	{
		GoBackToTitleScreenPopUp.SetActive(false);
	}
	
	/// <summary>
	/// Closes the go story book popup.
	/// </summary>
	public void CloseGoStoryBookPopup()
	{
		ChapterCompletePopup.SetActive(false);
	}
	
	/// <summary>
	/// Gotoes the collection.
	/// </summary>
	public void GotoCollection()
	{
		MenuManager.Get.ShowMenuByType( MenuManager.MenuType.Collections );
		AnalyticsManager.Get.LogEvent( eAnalyticEventType.GAMEPLAY_MENU_TreasureTrove );
	}
	
	/// <summary>
	/// Gotoes the awards.
	/// </summary>
	public void GotoAwards()
	{
		MenuManager.Get.ShowMenuByType( MenuManager.MenuType.AwardsScreen );
	}
}
