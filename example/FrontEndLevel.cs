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
		AddPINPad(menus);
		CreditMenu credits = Layout.Add<CreditMenu>(menus, "Credits");
		Layout.OnClick(Layout.AddChild(credits.gameObject, "Close"), credits.OnPressClose);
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
		// The new child's name and age, whose typing clears the error shown, and OK and Cancel.
		GameObject create = Layout.AddChild(profilePopUp, "CreateAccount");
		CreateUserPopUp createPopUp = create.AddComponent<CreateUserPopUp>();
		createPopUp.UserNameLabel = Layout.Input(create, "Name", createPopUp.OnEnteringInput);
		createPopUp.UserAgeLabel = Layout.Input(create, "Age", createPopUp.OnEnteringInput);
		createPopUp.ErrorMessage = Layout.AddChild(create, "Error").AddComponent<UILabel>();
		Layout.OnClick(Layout.AddChild(create, "OK"), createPopUp.CreateUserProfile);
		Layout.OnClick(Layout.AddChild(create, "Cancel"), createPopUp.CloseWithoutCreateUser);
		profileHandler.CreateAccountRoot = createPopUp;
		// The chooser: an entry per profile, showing its name, that picks it.
		GameObject login = Layout.AddChild(profilePopUp, "MultipleAccounts");
		LoginUserPopUp loginPopUp = login.AddComponent<LoginUserPopUp>();
		loginPopUp.UserNameLabels = Enumerable.Range(0, 4).Select(i =>
		{
			GameObject entry = Layout.AddChild(login, "User" + i);
			Layout.OnClick(entry, () => loginPopUp.OnSelectUser(i));
			return entry.AddComponent<UILabel>();
		}).ToArray();
		profileHandler.MultipleAccountRoot = loginPopUp;

		popUpManager.DinoNamePopup = AddNamingPopUp(popUps, 1);

		// The parents' information page: a plain panel, hidden until the parents' corner opens it; its close button hides it.
		GameObject info = Layout.AddChild(popUps, "ParentsInfo");
		info.SetActive(false);
		popUpManager.ParentsInfoPopupHandler = info.AddComponent<Menu>();
		Layout.OnClick(Layout.AddChild(info, "Close"), popUpManager.ParentsInfoPopupHandler.Hide);
	}

	// The naming popup, in both levels (its toggles in a group of the level's own). It hides itself when it wakes.
	// Typing a name enables Play, which names the dinosaur; close leaves it.
	public static DinoNamePopUphandler AddNamingPopUp(GameObject parent, int group)
	{
		GameObject name = Layout.AddChild(parent, "DinoNamePopUp");
		DinoNamePopUphandler namePopUp = name.AddComponent<DinoNamePopUphandler>();
		namePopUp.NameInput = Layout.Input(name, "Name", namePopUp.OnInputChange);
		namePopUp.NameInput.label = Layout.Add<UILabel>(name, "NameLabel");
		namePopUp.PlayButton = Layout.OnClick(Layout.AddChild(name, "Play"), namePopUp.OnEnterNewName);
		Layout.OnClick(Layout.AddChild(name, "Close"), namePopUp.OnPressCloseButton);
		namePopUp.ErrorMessage = Layout.Add<UILabel>(name, "Error");
		namePopUp.MaleToggle = Layout.Control<UIToggle>(name, "Male");
		namePopUp.FemaleToggle = Layout.Control<UIToggle>(name, "Female");
		namePopUp.MaleToggle.group = namePopUp.FemaleToggle.group = group;
		return namePopUp;
	}

	static void AddTitleScreen(GameObject menus)
	{
		GameObject title = Layout.AddChild(menus, "TitleScreen");
		TitleScreenMenuHandler titleScreen = title.AddComponent<TitleScreenMenuHandler>();
		titleScreen.CurrentMenuType = MenuManager.MenuType.TitleScreen;
		titleScreen.PlayButton = Layout.OnClick(Layout.AddChild(title, "Play"), titleScreen.OnPressPlayButton);
		titleScreen.StoryBookButton = Layout.OnClick(Layout.AddChild(title, "StoryBook"), titleScreen.OnPressStoryBookButton);
		titleScreen.CollectionsButton = Layout.OnClick(Layout.AddChild(title, "Collections"), titleScreen.OnPressMyCollectionsButton);
		// The parents' corner and the child's settings.
		Layout.OnClick(Layout.AddChild(title, "ParentsCorner"), titleScreen.OnPressAdultSettingsButton);
		Layout.OnClick(Layout.AddChild(title, "Settings"), titleScreen.OnPressSettingsButton);
		titleScreen.Userlabel = Layout.AddChild(title, "User").AddComponent<UILabel>();
		titleScreen.LeafsRoot = Layout.AddChild(title, "Leafs").transform;
	}

	static void AddAdultSettings(GameObject menus)
	{
		GameObject adult = Layout.AddChild(menus, "AdultSettings");
		AdultSettings settings = adult.AddComponent<AdultSettings>();
		settings.CurrentMenuType = MenuManager.MenuType.AdultSettings;
		Layout.OnClick(Layout.AddChild(adult, "Back"), settings.ButtonBack);
		Layout.OnClick(Layout.AddChild(adult, "Credits"), settings.ShowCredits);
		Layout.OnClick(Layout.AddChild(adult, "Info"), settings.OpenParentInfoPopup);
		Layout.OnClick(Layout.AddChild(adult, "PINReset"), settings.ButtonPINReset);
		Layout.OnClick(Layout.AddChild(adult, "AddProfile"), settings.AddNewAccount);
		// A button per game length (short, normal, long, really long), each with its mark of the one chosen.
		EventDelegate.Callback[] lengths = { settings.ButtonGameShort, settings.ButtonGameNormal, settings.ButtonGameLong, settings.ButtonGameReallyLong };
		settings.StoryLengthButtons = Enumerable.Range(0, 4).Select(i =>
		{
			GameObject length = Layout.AddChild(adult, "Length" + i);
			Layout.OnClick(length, lengths[i]);
			return length.AddComponent<UISprite>();
		}).ToArray();
		settings.StoryLengthSelected = settings.StoryLengthButtons.Select(button => Layout.Add<UISprite>(button.gameObject, "Selected")).ToArray();
		settings.PinLocked = Layout.Control<UIToggle>(adult, "PinLocked");
		EventDelegate.Add(settings.PinLocked.onChange, settings.ButtonPINLockToggle);
		settings.NortificationToggle = Layout.Control<UIToggle>(adult, "Notifications");
		EventDelegate.Add(settings.NortificationToggle.onChange, settings.OnClickNortificationToggle);
		// The parent's address: typing clears the message, the keyboard's return submits it.
		settings.EmailAddressInput = Layout.Input(adult, "Email", settings.OnChangeEmailAddress);
		EventDelegate.Add(settings.EmailAddressInput.onSubmit, settings.OnEmailAddressSubmit);
		settings.InValidEmailMessage = Layout.AddChild(adult, "EmailMessage").AddComponent<UILabel>();
		// The code to redeem: a tap on the input clears the last verdict; the button beside it sends the code.
		settings.RedeemInput = Layout.AddChild(adult, "Redeem").AddComponent<UIInput>();
		Layout.OnClick(settings.RedeemInput.gameObject, settings.OnClickRedeemInput);
		Layout.OnClick(Layout.AddChild(adult, "RedeemButton"), settings.RedeemPressed);
		settings.RedemptionMessage = Layout.AddChild(adult, "RedeemMessage").AddComponent<UILabel>();
		// The full game bought: its purchases restored. Not bought: buy it, or restore it from the store.
		settings.PanelPurchased = Layout.AddChild(adult, "Purchased");
		Layout.OnClick(Layout.AddChild(settings.PanelPurchased, "Restore"), settings.RestorePurchases);
		settings.PanelNotPurchased = Layout.AddChild(adult, "NotPurchased");
		Layout.OnClick(Layout.AddChild(settings.PanelNotPurchased, "Buy"), () => MenuManager.Get.ButtonUpgrade());
		Layout.Control<RestorePurchasesButton>(settings.PanelNotPurchased, "Restore");
		// A slot per profile: a child's name deletes that child once confirmed, an empty slot adds one.
		settings.UserButtons = Enumerable.Range(0, 4).Select(i =>
		{
			SettingsPageUserButton button = Layout.Control<SettingsPageUserButton>(adult, "User" + i);
			button.ButtonText = button.gameObject.AddComponent<UILabel>();
			button.CrossIcon = Layout.AddChild(button.gameObject, "Cross");
			button.Stone = Layout.AddChild(button.gameObject, "Stone");
			return button;
		}).ToArray();

		// The confirmation before a profile is deleted: hidden until asked, it grows in and out by its animation.
		GameObject confirm = Layout.AddChild(adult, "ConfirmPopUp");
		confirm.SetActive(false);
		confirm.AddComponent<Animation>();
		settings.PopUpMessageBox = confirm.AddComponent<AdultSettingsPopUp>();
		settings.PopUpMessageBox.ConfirmationText = Layout.Add<UILabel>(confirm, "Text");
		Layout.OnClick(Layout.AddChild(confirm, "Yes"), settings.PopUpMessageBox.PressYes);
		Layout.OnClick(Layout.AddChild(confirm, "No"), settings.PopUpMessageBox.PressNo);
	}

	// The PIN pad, over the menu it guards: the digits typed shown as stars, a button per digit, delete, and close.
	static void AddPINPad(GameObject menus)
	{
		GameObject pad = Layout.AddChild(menus, "PINPad");
		PINPad pinPad = pad.AddComponent<PINPad>();
		pinPad.EnteredDigitsLabel = Layout.AddChild(pad, "Digits").AddComponent<UILabel>();
		for (int i = 0; i <= 9; i++)
		{
			int digit = i;
			Layout.OnClick(Layout.AddChild(pad, "Digit" + digit), () => pinPad.OnPressDigit(digit));
		}
		Layout.OnClick(Layout.AddChild(pad, "Delete"), pinPad.OnPressDelete);
		Layout.OnClick(Layout.AddChild(pad, "Close"), pinPad.OnPressClose);
	}

	// The chapter stepper of the QA build; the parents' corner resets its chapter when a profile is deleted.
	static void AddQAUtils(GameObject root)
	{
		GameObject qa = Layout.AddChild(root, "QAUtils");
		QAUtils utils = qa.AddComponent<QAUtils>();
		utils.mCurrentChapter = Layout.Add<UILabel>(qa, "Chapter");
		utils.UpArrow = Layout.Add<UISprite>(qa, "Up");
		Layout.OnClick(utils.UpArrow.gameObject, utils.UpButtonPressed);
		utils.DownArrow = Layout.Add<UISprite>(qa, "Down");
		Layout.OnClick(utils.DownArrow.gameObject, utils.DownButtonPressed);
	}

	// The guide the front end's level holds; BRIMENIXInteractionManager looks it up when OnFrontEndSceneLoaded reaches it.
	static void AddDarwin()
	{
		GameObject darwin = new GameObject("DarwinAnimatorHandler");
		darwin.SetActive(false);
		DarwinAnimatorHandler handler = darwin.AddComponent<DarwinAnimatorHandler>();
		handler.FlyingAnimator = Layout.Add<Animator>(darwin, "Flying");
		handler.TalkingAnimator = Layout.Add<Animator>(darwin, "Talking");
		// His talking states, each reached by its trigger; the exit state is where he is hidden.
		RuntimeAnimatorController talking = new RuntimeAnimatorController();
		talking.states.AddRange(new[] { "Base Layer.IdleBlendTree", "Base Layer.think", "Base Layer.talk", "Base Layer.exit" });
		talking.transitions.AddRange(new[] { ((string)null, "IsIdle", "Base Layer.IdleBlendTree"), (null, "IsThink", "Base Layer.think"), (null, "IsTalk", "Base Layer.talk"), (null, "IsExit", "Base Layer.exit") });
		handler.TalkingAnimator.runtimeAnimatorController = talking;
		// The camera that renders him, which the storybook's photo of him (eDarwin) renders with too.
		handler.RenderingCam = Layout.Add<Camera>(darwin, "RenderingCamera");
		darwin.SetActive(true);
	}
}
