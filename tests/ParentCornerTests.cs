using System;
using System.Diagnostics;
using System.Linq;
using System.Threading;
using UnityEngine;
using Xunit;

/// <summary>
/// The front end's menus and popups as the front-end level holds them (the stand-in loads levels without content),
/// built with the game's classes in the layout its code looks for, on top of the boot scene.
/// </summary>
public static class FrontEndMenus
{
	public static void Boot()
	{
		BootScene.Create();
		for (int i = 0; i < 300 && Application.loadedLevelName != "DinoFrontEnd"; i++)
		{
			Engine.RunFrame();
		}
		Assert.Equal("DinoFrontEnd", Application.loadedLevelName);
		Create();
		Engine.RunFrame();
	}

	// Runs frames until the condition holds, for what finishes on other threads (ping, web requests), for at most the
	// given real time.
	public static void RunUntil(Func<bool> done, double seconds)
	{
		Stopwatch watch = Stopwatch.StartNew();
		while (!done() && watch.Elapsed.TotalSeconds < seconds)
		{
			Engine.RunFrame();
			Thread.Sleep(5);
		}
	}

	// The internet monitor pings (Engine.PingAddress, 127.0.0.1 by default) and finds the network up.
	public static void WaitForInternet()
	{
		RunUntil(() => InternetMonitor.Get.InternetStatus == eInternetStatus.INTERNET_UP, 10);
		Assert.Equal(eInternetStatus.INTERNET_UP, InternetMonitor.Get.InternetStatus);
	}

	// Built inactive and then switched on, so every Awake runs before any Start, as a level load does.
	static void Create()
	{
		GameObject root = new GameObject("UI Root (2D)");
		root.SetActive(false);
		AddChild(root, "GTAZoomCamera").AddComponent<GTAZoomCameraHandler>();
		AddChild(root, "MiniMapCamera").AddComponent<Camera>();
		AddChild(root, "MiniMap").AddComponent<UIMiniMap>();
		GameObject map = AddChild(root, "NJG MiniMap");
		map.AddComponent<NJGMap>();
		map.AddComponent<MapViewHandler>();
		AddChild(root, "MiniMapManager").AddComponent<MiniMapManager>();
		AddChild(root, "CameraManager").AddComponent<CameraManager>();
		AddChild(root, "ProfanityFilter").AddComponent<ProfanityFilter>();

		GameObject popUps = AddChild(root, "PopUps");
		PopUpManager popUpManager = popUps.AddComponent<PopUpManager>();
		GameObject profilePopUp = AddChild(popUps, "UserProfilePopUp");
		UserProfilePopUpHandler profileHandler = profilePopUp.AddComponent<UserProfilePopUpHandler>();
		popUpManager.UserProfilePopupHandler = profileHandler;
		GameObject create = AddChild(profilePopUp, "CreateAccount");
		CreateUserPopUp createPopUp = create.AddComponent<CreateUserPopUp>();
		createPopUp.UserNameLabel = AddChild(create, "Name").AddComponent<UIInput>();
		createPopUp.UserAgeLabel = AddChild(create, "Age").AddComponent<UIInput>();
		createPopUp.ErrorMessage = AddChild(create, "Error").AddComponent<UILabel>();
		profileHandler.CreateAccountRoot = createPopUp;
		GameObject login = AddChild(profilePopUp, "MultipleAccounts");
		LoginUserPopUp loginPopUp = login.AddComponent<LoginUserPopUp>();
		loginPopUp.UserNameLabels = Enumerable.Range(0, 4).Select(i => AddChild(login, "User" + i).AddComponent<UILabel>()).ToArray();
		profileHandler.MultipleAccountRoot = loginPopUp;

		// MenuManager is added last, so the menus' own Start runs before it shows the title screen and hides them.
		GameObject menus = AddChild(root, "Menus");

		GameObject title = AddChild(menus, "TitleScreen");
		TitleScreenMenuHandler titleScreen = title.AddComponent<TitleScreenMenuHandler>();
		titleScreen.CurrentMenuType = MenuManager.MenuType.TitleScreen;
		titleScreen.PlayButton = AddChild(title, "Play").AddComponent<UIButton>();
		titleScreen.StoryBookButton = AddChild(title, "StoryBook").AddComponent<UIButton>();
		titleScreen.CollectionsButton = AddChild(title, "Collections").AddComponent<UIButton>();
		titleScreen.Userlabel = AddChild(title, "User").AddComponent<UILabel>();
		titleScreen.LeafsRoot = AddChild(title, "Leafs").transform;

		GameObject adult = AddChild(menus, "AdultSettings");
		AdultSettings settings = adult.AddComponent<AdultSettings>();
		settings.CurrentMenuType = MenuManager.MenuType.AdultSettings;
		settings.StoryLengthSelected = Enumerable.Range(0, 4).Select(i => AddChild(adult, "Length" + i).AddComponent<UISprite>()).ToArray();
		settings.PinLocked = AddChild(adult, "PinLocked").AddComponent<UIToggle>();
		settings.NortificationToggle = AddChild(adult, "Notifications").AddComponent<UIToggle>();
		settings.EmailAddressInput = AddChild(adult, "Email").AddComponent<UIInput>();
		settings.InValidEmailMessage = AddChild(adult, "EmailMessage").AddComponent<UILabel>();
		settings.RedeemInput = AddChild(adult, "Redeem").AddComponent<UIInput>();
		settings.RedemptionMessage = AddChild(adult, "RedeemMessage").AddComponent<UILabel>();
		settings.PanelPurchased = AddChild(adult, "Purchased");
		settings.PanelNotPurchased = AddChild(adult, "NotPurchased");
		settings.UserButtons = Enumerable.Range(0, 4).Select(i =>
		{
			GameObject slot = AddChild(adult, "User" + i);
			SettingsPageUserButton button = slot.AddComponent<SettingsPageUserButton>();
			button.ButtonText = slot.AddComponent<UILabel>();
			button.CrossIcon = AddChild(slot, "Cross");
			button.Stone = AddChild(slot, "Stone");
			return button;
		}).ToArray();

		GameObject pad = AddChild(menus, "PINPad");
		pad.AddComponent<PINPad>().EnteredDigitsLabel = AddChild(pad, "Digits").AddComponent<UILabel>();

		// The dinosaur chooser that play leads to: only whether it is shown matters here.
		AddChild(menus, "DinoSelect").AddComponent<Menu>().CurrentMenuType = MenuManager.MenuType.DinoSelect;

		menus.AddComponent<MenuManager>();
		root.SetActive(true);
	}

	static GameObject AddChild(GameObject parent, string name)
	{
		GameObject child = new GameObject(name);
		child.transform.parent = parent.transform;
		return child;
	}
}

public class ParentCornerTests : EngineTest
{
	static void EnterPIN(params int[] digits)
	{
		foreach (int digit in digits)
		{
			PINPad.Get.OnPressDigit(digit);
		}
	}

	// The first visit to the parents' corner asks for a new PIN; the parent sets it and locks play behind it.
	static void SetPINAndLockPlay(params int[] pin)
	{
		TitleScreenMenuHandler.Get().OnPressAdultSettingsButton();
		Assert.Equal(MenuManager.MenuType.PINPad, MenuManager.Get.ActiveMenuType);
		EnterPIN(pin);
		Assert.Equal(MenuManager.MenuType.AdultSettings, MenuManager.Get.ActiveMenuType);
		Assert.Equal(pin, AdultSettings.Get.PINNumbers);
		AdultSettings.Get.PinLocked.value = true;
		AdultSettings.Get.ButtonPINLockToggle();
		AdultSettings.Get.ButtonBack();
		Assert.Equal(MenuManager.MenuType.TitleScreen, MenuManager.Get.ActiveMenuType);
	}

	[Fact]
	public void PINSetInTheParentsCornerLocksPlayUntilItIsEntered()
	{
		FrontEndMenus.Boot();
		Assert.False(PINPad.Get.GotPIN());
		SetPINAndLockPlay(1, 2, 3, 4);

		// Play with no profile asks for one; once it is made, the locked game asks for the PIN instead of going on.
		TitleScreenMenuHandler.Get().OnPressPlayButton();
		CreateUserPopUp create = PopUpManager.Get.UserProfilePopupHandler.CreateAccountRoot;
		Assert.True(create.gameObject.activeSelf);
		create.UserNameLabel.value = "Mia";
		create.UserAgeLabel.value = "6";
		create.CreateUserProfile();
		Assert.Equal(MenuManager.MenuType.PINPad, MenuManager.Get.ActiveMenuType);
		Assert.True(PINPad.Get.gameObject.activeSelf);

		EnterPIN(1, 2, 3);
		Assert.Equal("***", PINPad.Get.EnteredDigitsLabel.text);
		EnterPIN(4);
		Assert.Equal(MenuManager.MenuType.DinoSelect, MenuManager.Get.ActiveMenuType);
		Assert.False(PINPad.Get.gameObject.activeSelf);
	}

	[Fact]
	public void WrongPINKeepsTheParentsCornerShutAfterARestart()
	{
		FrontEndMenus.Boot();
		SetPINAndLockPlay(2, 5, 8, 0);

		Engine.Reset();
		FrontEndMenus.Boot();
		Assert.True(AdultSettings.Get.IsPinLocked);
		Assert.True(AdultSettings.Get.PinLocked.value);

		TitleScreenMenuHandler.Get().OnPressAdultSettingsButton();
		EnterPIN(2, 5, 8, 1);
		Assert.Equal(MenuManager.MenuType.PINPad, MenuManager.Get.ActiveMenuType);
		Assert.False(AdultSettings.Get.gameObject.activeSelf);
		Assert.Equal("", PINPad.Get.EnteredDigitsLabel.text);
		Assert.Equal(new[] { 2, 5, 8, 0 }, AdultSettings.Get.PINNumbers);

		PINPad.Get.OnPressClose();
		Assert.Equal(MenuManager.MenuType.TitleScreen, MenuManager.Get.ActiveMenuType);
		Assert.False(AdultSettings.Get.gameObject.activeSelf);

		// A mistyped digit taken back with delete still opens it.
		TitleScreenMenuHandler.Get().OnPressAdultSettingsButton();
		EnterPIN(2, 5, 9);
		PINPad.Get.OnPressDelete();
		EnterPIN(8, 0);
		Assert.Equal(MenuManager.MenuType.AdultSettings, MenuManager.Get.ActiveMenuType);
		Assert.True(AdultSettings.Get.gameObject.activeSelf);
	}
}
