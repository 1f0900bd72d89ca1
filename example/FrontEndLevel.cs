// The engine's part: the front end's level (DinoFrontEnd), made with the game's own classes in the layout its code
// looks for, with the inspector fields each reads. Pictures and icons are blank placeholders. The menus are in
// FrontEndLevel.Menus.cs, the collection and award lists and the notifications in FrontEndLevel.Screens.cs.
using System.Linq;
using UnityEngine;

public static partial class FrontEndLevel
{
	// Built inactive and then switched on, so every Awake runs before any Start, as a level load does.
	public static void Create()
	{
		GameObject root = new GameObject("UI Root (2D)");
		root.SetActive(false);
		Layout.AddChild(root, "GTAZoomCamera").AddComponent<GTAZoomCameraHandler>();
		Layout.AddChild(root, "MiniMapCamera").AddComponent<Camera>();
		Layout.AddChild(root, "MiniMap").AddComponent<UIMiniMap>();
		GameObject map = Layout.AddChild(root, "NJG MiniMap");
		map.AddComponent<NJGMap>();
		map.AddComponent<MapViewHandler>();
		Layout.AddChild(root, "MiniMapManager").AddComponent<MiniMapManager>();
		Layout.AddChild(root, "CameraManager").AddComponent<CameraManager>();
		Layout.AddChild(root, "ProfanityFilter").AddComponent<ProfanityFilter>();
		AddQAUtils(root);
		// What the level's inspector fields point at as prefabs: kept inactive, so that only their clones wake.
		GameObject prefabs = Layout.AddChild(root, "Prefabs");
		prefabs.SetActive(false);

		AddPopUps(root);

		// MenuManager is added last, so the menus' own Start runs before it shows the title screen and hides them.
		GameObject menus = Layout.AddChild(root, "Menus");
		AddTitleScreen(menus);
		AddFirstTimeUser(menus);
		AddAdultSettings(menus);
		GameObject pad = Layout.AddChild(menus, "PINPad");
		pad.AddComponent<PINPad>().EnteredDigitsLabel = Layout.AddChild(pad, "Digits").AddComponent<UILabel>();
		Layout.AddChild(menus, "Credits").AddComponent<CreditMenu>();
		AddSettingsScreen(menus);
		AddDinoSelect(menus);
		AddCollections(menus, prefabs);
		AddAwards(menus, prefabs);
		AddStoryBook(menus);
		AddStorybook(root, menus);
		AddNotifications(root, prefabs);

		menus.AddComponent<MenuManager>();
		root.SetActive(true);
		AddDarwin();
	}

	static void AddPopUps(GameObject root)
	{
		GameObject popUps = Layout.AddChild(root, "PopUps");
		PopUpManager popUpManager = popUps.AddComponent<PopUpManager>();
		GameObject profilePopUp = Layout.AddChild(popUps, "UserProfilePopUp");
		UserProfilePopUpHandler profileHandler = profilePopUp.AddComponent<UserProfilePopUpHandler>();
		popUpManager.UserProfilePopupHandler = profileHandler;
		GameObject create = Layout.AddChild(profilePopUp, "CreateAccount");
		CreateUserPopUp createPopUp = create.AddComponent<CreateUserPopUp>();
		createPopUp.UserNameLabel = Layout.AddChild(create, "Name").AddComponent<UIInput>();
		createPopUp.UserAgeLabel = Layout.AddChild(create, "Age").AddComponent<UIInput>();
		createPopUp.ErrorMessage = Layout.AddChild(create, "Error").AddComponent<UILabel>();
		profileHandler.CreateAccountRoot = createPopUp;
		GameObject login = Layout.AddChild(profilePopUp, "MultipleAccounts");
		LoginUserPopUp loginPopUp = login.AddComponent<LoginUserPopUp>();
		loginPopUp.UserNameLabels = Enumerable.Range(0, 4).Select(i => Layout.AddChild(login, "User" + i).AddComponent<UILabel>()).ToArray();
		profileHandler.MultipleAccountRoot = loginPopUp;

		// It hides itself when it wakes.
		GameObject name = Layout.AddChild(popUps, "DinoNamePopUp");
		DinoNamePopUphandler namePopUp = name.AddComponent<DinoNamePopUphandler>();
		namePopUp.NameInput = Layout.Add<UIInput>(name, "Name");
		namePopUp.NameInput.label = Layout.Add<UILabel>(name, "NameLabel");
		namePopUp.PlayButton = Layout.Add<UIButton>(name, "Play");
		namePopUp.ErrorMessage = Layout.Add<UILabel>(name, "Error");
		namePopUp.MaleToggle = Layout.Add<UIToggle>(name, "Male");
		namePopUp.FemaleToggle = Layout.Add<UIToggle>(name, "Female");
		namePopUp.MaleToggle.group = namePopUp.FemaleToggle.group = 1;
		popUpManager.DinoNamePopup = namePopUp;

		// The parents' information page: a plain panel, hidden until the parents' corner opens it; its close button hides it.
		GameObject info = Layout.AddChild(popUps, "ParentsInfo");
		info.SetActive(false);
		popUpManager.ParentsInfoPopupHandler = info.AddComponent<Menu>();
	}

	static void AddTitleScreen(GameObject menus)
	{
		GameObject title = Layout.AddChild(menus, "TitleScreen");
		TitleScreenMenuHandler titleScreen = title.AddComponent<TitleScreenMenuHandler>();
		titleScreen.CurrentMenuType = MenuManager.MenuType.TitleScreen;
		titleScreen.PlayButton = Layout.AddChild(title, "Play").AddComponent<UIButton>();
		titleScreen.StoryBookButton = Layout.AddChild(title, "StoryBook").AddComponent<UIButton>();
		titleScreen.CollectionsButton = Layout.AddChild(title, "Collections").AddComponent<UIButton>();
		titleScreen.Userlabel = Layout.AddChild(title, "User").AddComponent<UILabel>();
		titleScreen.LeafsRoot = Layout.AddChild(title, "Leafs").transform;
	}

	static void AddAdultSettings(GameObject menus)
	{
		GameObject adult = Layout.AddChild(menus, "AdultSettings");
		AdultSettings settings = adult.AddComponent<AdultSettings>();
		settings.CurrentMenuType = MenuManager.MenuType.AdultSettings;
		settings.StoryLengthSelected = Enumerable.Range(0, 4).Select(i => Layout.AddChild(adult, "Length" + i).AddComponent<UISprite>()).ToArray();
		settings.PinLocked = Layout.AddChild(adult, "PinLocked").AddComponent<UIToggle>();
		EventDelegate.Add(settings.PinLocked.onChange, settings.ButtonPINLockToggle);
		settings.NortificationToggle = Layout.AddChild(adult, "Notifications").AddComponent<UIToggle>();
		EventDelegate.Add(settings.NortificationToggle.onChange, settings.OnClickNortificationToggle);
		settings.EmailAddressInput = Layout.AddChild(adult, "Email").AddComponent<UIInput>();
		settings.InValidEmailMessage = Layout.AddChild(adult, "EmailMessage").AddComponent<UILabel>();
		settings.RedeemInput = Layout.AddChild(adult, "Redeem").AddComponent<UIInput>();
		settings.RedemptionMessage = Layout.AddChild(adult, "RedeemMessage").AddComponent<UILabel>();
		settings.PanelPurchased = Layout.AddChild(adult, "Purchased");
		settings.PanelNotPurchased = Layout.AddChild(adult, "NotPurchased");
		settings.UserButtons = Enumerable.Range(0, 4).Select(i =>
		{
			GameObject slot = Layout.AddChild(adult, "User" + i);
			SettingsPageUserButton button = slot.AddComponent<SettingsPageUserButton>();
			button.ButtonText = slot.AddComponent<UILabel>();
			button.CrossIcon = Layout.AddChild(slot, "Cross");
			button.Stone = Layout.AddChild(slot, "Stone");
			return button;
		}).ToArray();

		// The confirmation before a profile is deleted: hidden until asked, it grows in and out by its animation.
		GameObject confirm = Layout.AddChild(adult, "ConfirmPopUp");
		confirm.SetActive(false);
		confirm.AddComponent<Animation>();
		settings.PopUpMessageBox = confirm.AddComponent<AdultSettingsPopUp>();
		settings.PopUpMessageBox.ConfirmationText = Layout.Add<UILabel>(confirm, "Text");
	}

	// The chapter stepper of the QA build; the parents' corner resets its chapter when a profile is deleted.
	static void AddQAUtils(GameObject root)
	{
		GameObject qa = Layout.AddChild(root, "QAUtils");
		QAUtils utils = qa.AddComponent<QAUtils>();
		utils.mCurrentChapter = Layout.Add<UILabel>(qa, "Chapter");
		utils.UpArrow = Layout.Add<UISprite>(qa, "Up");
		utils.DownArrow = Layout.Add<UISprite>(qa, "Down");
	}

	// The guide the front end's level holds; BRIMENIXInteractionManager looks it up when OnFrontEndSceneLoaded reaches it.
	static void AddDarwin()
	{
		GameObject darwin = new GameObject("DarwinAnimatorHandler");
		darwin.SetActive(false);
		DarwinAnimatorHandler handler = darwin.AddComponent<DarwinAnimatorHandler>();
		handler.FlyingAnimator = Layout.Add<Animator>(darwin, "Flying");
		handler.TalkingAnimator = Layout.Add<Animator>(darwin, "Talking");
		// The camera that renders him, which the storybook's photo of him (eDarwin) renders with too.
		handler.RenderingCam = Layout.Add<Camera>(darwin, "RenderingCamera");
		darwin.SetActive(true);
	}
}
