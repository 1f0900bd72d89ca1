/*
 * Runs the title menu. Show enables the storybook and collections buttons by availability and
 * achievements, labels the active user and restarts the leaf tweens. Most buttons mute the
 * book-flop audio group and go through CheckUserProfileThenGoToMenu. It uses a logged-in profile,
 * loads a single stored profile, or opens a profile popup whose close callback loads the chosen
 * profile and continues. ChangeMenu then sends a pin-locked play to the PIN pad, or starts the
 * first game when IsArchieHatched is false. Get returns the last instance whose Awake ran, and
 * null before that.
 */
using UnityEngine;

public class TitleScreenMenuHandler : Menu
{
	const string cBookFlop = "BookFlop";

	private static TitleScreenMenuHandler sTitleScreenMenuHandler = null;

	public static TitleScreenMenuHandler Get()
	{
		return sTitleScreenMenuHandler;
	}

	public UIButton PlayButton;
	public UIButton StoryBookButton;
	public UIButton CollectionsButton;
	public UILabel Userlabel;
	public Transform LeafsRoot;
	public float LeafsRotationOffect = 10.0f;
	public float LeafsAnimationLength = 3.0f;

	TweenScale[] mLeafsScales;

	protected override void Awake()
	{
		base.Awake();
		// Popup initialization and leaf tween setup happen here once, before any Show call uses
		// mLeafsScales.
		PopUpManager.Get.UserProfilePopupHandler.Initialize();
		SetUpLeafsTweens();
		sTitleScreenMenuHandler = this;
	}

	// Update is called once per frame
	void Update()
	{

	}

	public override void Show()
	{
		base.Show();

		if ( StorybookManager.Get.IsAvailable() )
		{
			StoryBookButton.gameObject.SetActive( true );
		}
		else
		{
			StoryBookButton.gameObject.SetActive( false );
		}

		bool achievementMet = false;
		var achievementList = AchievementManager.Get.mPickupAchievementEvents;
		// The collections button appears once any pickup achievement reports achieved, except
		// those whose keys start with decal or berryColor; the loop stops at the first.
		foreach ( var pickupEvent in achievementList )
		{
			string key = pickupEvent.PickupData.key;
			if ( key.StartsWith( "decal" ) || key.StartsWith( "berryColor" ) )
			{
				continue;
			}
			
			if ( pickupEvent.CheckIfAchieved() )
			{
				achievementMet = true;
				break;
			}
		}

		if ( achievementMet )
		{
			CollectionsButton.gameObject.SetActive( true );
		}
		else
		{
			CollectionsButton.gameObject.SetActive( false );
		}

		var currentUserProfile = UserProfileManager.Get.FetchActiveProfile();
		if ( currentUserProfile != null )
		{
			Userlabel.text = "By: " + currentUserProfile.Name;
		}
		else
		{
			Userlabel.text = string.Empty;
		}

		// Rewinding each leaf scale tween makes the leaves grow again every time the menu is
		// shown.
		foreach ( var tween in mLeafsScales )
		{
			tween.ResetToBeginning();
			tween.PlayForward();
		}
	}

	public override void Hide()
	{
		// Muting happens only while the object is active, so hiding an already hidden menu leaves
		// the group alone.
		if ( gameObject.activeSelf )
		{
			MasterAudio.MuteGroup( cBookFlop );
		}
		base.Hide();
	}

	public void HandleSuccessfullPlayButtonPress()
	{
		MenuManager.Get.ShowMenuByType( MenuManager.MenuType.DinoSelect );
	}

	public void ChangeMenu( MenuManager.MenuType destination )
	{
		MasterAudio.MuteGroup( cBookFlop );
		// Only DinoSelect is gated by the PIN lock; other destinations skip this check.
		if ( destination == MenuManager.MenuType.DinoSelect && AdultSettings.Get.IsPinLocked == true )
		{
			DebugUtils.LogMessage( " HandlePlayPressedAndHaveProfile - PinLocked = TRUE " );
			PINPad.Get.SetMode( PINPad.Mode.LockBeforeGame );
			MenuManager.Get.ShowMenuByType( MenuManager.MenuType.PINPad );
			return;
		}

		// Past the PIN check, a false result here replaces every destination, including
		// Collections and StoryBook, with StartInitialGame.
		if ( UserProfileManager.Get.IsArchieHatched() == false )
		{
			StartInitialGame();
			return;
		}

		MenuManager.Get.ShowMenuByType( destination );
	}

	public void StartInitialGame()
	{
		SceneManager.Get.LoadGameScene();
		// The first game always starts with Cerasinops and logs it as the played dinosaur.
		GameManager.Get().SetInitialDinosaur( PlayerManager.DinosaurType.Cerasinops );
		AnalyticsManager.Get.LogPlayEvent( PlayerManager.DinosaurType.Cerasinops );
	}

	void SetUpLeafsTweens()
	{
		mLeafsScales = LeafsRoot.GetComponentsInChildren<TweenScale>( true );

		foreach ( var tween in mLeafsScales )
		{
			var currentRotation = tween.transform.localRotation;
			var tweenRotation = tween.gameObject.AddComponent<TweenRotation>();
			tweenRotation.enabled = false;
			tweenRotation.from = currentRotation.eulerAngles;
			var targetRotation = currentRotation.eulerAngles;
			targetRotation.z += LeafsRotationOffect;
			tweenRotation.to = targetRotation;
			tweenRotation.style = UITweener.Style.PingPong;
			tweenRotation.duration = LeafsAnimationLength;
			tweenRotation.PlayForward();
		}
	}

	void OnClosePopupPlay( System.Object sender, UserProfileCloseEventArgs args )
	{
		// A null profile, as sent when account creation is cancelled, ends the flow here.
		if ( args.Profile == null )
		{
			DebugUtils.LogError( " OnClosePopupPlay - PinLocked = TRUE" );
			return;
		}

		UserProfileManager.Get.LoadUserProfile( args.Profile );
		// Play goes through ChangeMenu, so the PIN and first-game checks still apply; the
		// collection and storybook callbacks below go straight to their menus.
		ChangeMenu( MenuManager.MenuType.DinoSelect );
	}


	void OnClosePopupCollection( System.Object sender, UserProfileCloseEventArgs args )
	{
		if ( args.Profile == null )
		{
			return;
		}

		UserProfileManager.Get.LoadUserProfile( args.Profile );
		MenuManager.Get.ShowMenuByType( MenuManager.MenuType.Collections );
	}

	void OnClosePopupStorybook( System.Object sender, UserProfileCloseEventArgs args )
	{
		if ( args.Profile == null )
		{
			return;
		}

		UserProfileManager.Get.LoadUserProfile( args.Profile );
		MenuManager.Get.ShowMenuByType( MenuManager.MenuType.StoryBook );
	}

	public void OnPressPlayButton()
	{
		DebugUtils.LogMessage( "TitleScreenMenuHandler:OnPressPlayButton" );
		DebugUtils.LogMessage( "OnPressPlayButton - PinLocked = FALSE" );
		CheckUserProfileThenGoToMenu( OnClosePopupPlay, MenuManager.MenuType.DinoSelect );
		AnalyticsManager.Get.LogEvent( eAnalyticEventType.MAIN_MENU_Play );
	}

	public void OnPressSettingsButton()
	{
		DebugUtils.LogMessage( "OnPressSettingsButton" );
		MenuManager.Get.ShowMenuByType( MenuManager.MenuType.SettingsScreen );
	}

	public void OnPressAdultSettingsButton()
	{
		DebugUtils.LogMessage( "OnPressAdultSettingsButton" );
		MasterAudio.MuteGroup( cBookFlop );
		// With a PIN set, the PIN pad opens in settings mode instead of adult settings directly.
		if ( PINPad.Get.GotPIN() )
		{
			PINPad.Get.SetMode( PINPad.Mode.LockBeforeSettings );
			MenuManager.Get.ShowMenuByType( MenuManager.MenuType.PINPad );
		}
		else
		{
			MenuManager.Get.ShowMenuByType( MenuManager.MenuType.AdultSettings );
		}
		AnalyticsManager.Get.LogEvent( eAnalyticEventType.MAIN_MENU_ParentsCorner );
	}

	public void OnPressStoryBookButton()
	{
		MasterAudio.MuteGroup( cBookFlop );
		CheckUserProfileThenGoToMenu( OnClosePopupStorybook, MenuManager.MenuType.StoryBook );
		AnalyticsManager.Get.LogEvent( eAnalyticEventType.MAIN_MENU_Storybook );
	}

	public void OnPressMyCollectionsButton()
	{
		MasterAudio.MuteGroup( cBookFlop );
		CheckUserProfileThenGoToMenu( OnClosePopupCollection, MenuManager.MenuType.Collections );
		AnalyticsManager.Get.LogEvent( eAnalyticEventType.MAIN_MENU_TreasureTrove );
	}

	/// <summary>
	/// onClosePopUp is used only when a popup is shown; with a single stored profile, that profile
	/// is loaded directly and the callback is never called.
	/// </summary>
	void CheckUserProfileThenGoToMenu( System.EventHandler<UserProfileCloseEventArgs> onClosePopUp, MenuManager.MenuType destinationMenu )
	{
		if ( UserProfileManager.Get.HaveLoggedInUserProfile() )
		{
			ChangeMenu( destinationMenu );
		}
		else if ( UserProfileManager.Get.HaveUserProfile() )
		{
			if ( UserProfileManager.Get.HaveMultipleUserProfiles() )
			{
				PopUpManager.Get.UserProfilePopupHandler.ShowPopUp( UserProfilePopUpHandler.PopUpType.MultipleAccounts, onClosePopUp );
			}
			else
			{
				UserProfileManager.Get.LoadSingleUserProfile();
				ChangeMenu( destinationMenu );
			}
		}
		else
		{
			PopUpManager.Get.UserProfilePopupHandler.ShowPopUp( UserProfilePopUpHandler.PopUpType.CreateAccount, onClosePopUp );
		}
	}
}
