using System.Linq;
using UnityEngine;
using Xunit;

public class ParentCornerTests : EngineTest
{
	const string Pad = Menus + "PINPad/";
	const string ParentsCorner = Menus + "TitleScreen/ParentsCorner";

	static void EnterPIN(params int[] digits)
	{
		foreach (int digit in digits)
		{
			Click(Pad + "Digit" + digit);
		}
	}

	// The first visit to the parents' corner asks for a new PIN; the parent sets it and locks play behind it.
	static void SetPINAndLockPlay(params int[] pin)
	{
		Click(ParentsCorner);
		Assert.Equal(MenuManager.MenuType.PINPad, MenuManager.Get.ActiveMenuType);
		EnterPIN(pin);
		Assert.Equal(MenuManager.MenuType.AdultSettings, MenuManager.Get.ActiveMenuType);
		Assert.Equal(pin, AdultSettings.Get.PINNumbers);
		Click(Corner + "PinLocked");
		Assert.True(AdultSettings.Get.IsPinLocked);
		Click(Corner + "Back");
		Assert.Equal(MenuManager.MenuType.TitleScreen, MenuManager.Get.ActiveMenuType);
	}

	[Fact]
	public void PINSetInTheParentsCornerLocksPlayUntilItIsEntered()
	{
		Boot();
		Assert.False(PINPad.Get.GotPIN());
		SetPINAndLockPlay(1, 2, 3, 4);

		// Play with no profile asks for one; once it is made, the locked game asks for the PIN instead of going on.
		Click(Menus + "TitleScreen/Play");
		CreateUserPopUp create = PopUpManager.Get.UserProfilePopupHandler.CreateAccountRoot;
		Assert.True(create.gameObject.activeSelf);
		create.UserNameLabel.value = "Mia";
		create.UserAgeLabel.value = "6";
		Click(CreateAccount + "OK");
		Assert.Equal(MenuManager.MenuType.PINPad, MenuManager.Get.ActiveMenuType);
		Assert.True(PINPad.Get.gameObject.activeSelf);

		// The right PIN lets the new child on into the first game, as play does unlocked.
		EnterPIN(1, 2, 3);
		Assert.Equal("***", PINPad.Get.EnteredDigitsLabel.text);
		EnterPIN(4);
		Assert.Equal(SceneManager.SCENE_ID.eGAME_SCENE, SceneManager.Get.ActiveScene);
		Assert.Equal(PlayerManager.DinosaurType.Cerasinops, GameManager.Get().GetInitialDinosaurType());
	}

	[Fact]
	public void WrongPINKeepsTheParentsCornerShutAfterARestart()
	{
		Boot();
		SetPINAndLockPlay(2, 5, 8, 0);

		Engine.Reset();
		Boot();
		Assert.True(AdultSettings.Get.IsPinLocked);
		Assert.True(AdultSettings.Get.PinLocked.value);

		Click(ParentsCorner);
		EnterPIN(2, 5, 8, 1);
		Assert.Equal(MenuManager.MenuType.PINPad, MenuManager.Get.ActiveMenuType);
		Assert.False(AdultSettings.Get.gameObject.activeSelf);
		Assert.Equal("", PINPad.Get.EnteredDigitsLabel.text);
		Assert.Equal(new[] { 2, 5, 8, 0 }, AdultSettings.Get.PINNumbers);

		Click(Pad + "Close");
		Assert.Equal(MenuManager.MenuType.TitleScreen, MenuManager.Get.ActiveMenuType);
		Assert.False(AdultSettings.Get.gameObject.activeSelf);

		// A mistyped digit taken back with delete still opens it.
		Click(ParentsCorner);
		EnterPIN(2, 5, 9);
		Click(Pad + "Delete");
		EnterPIN(8, 0);
		Assert.Equal(MenuManager.MenuType.AdultSettings, MenuManager.Get.ActiveMenuType);
		Assert.True(AdultSettings.Get.gameObject.activeSelf);
	}

	[Fact]
	public void ParentsCornerSettingsAreSavedAndReadBackOnTheNextStart()
	{
		Boot();
		SetPINAndLockPlay(1, 2, 3, 4);
		Click(ParentsCorner);
		EnterPIN(1, 2, 3, 4);
		AdultSettings settings = AdultSettings.Get;
		Click(Corner + "Length2");
		Assert.Equal(new[] { false, false, true, false }, settings.StoryLengthSelected.Select(sprite => sprite.enabled));

		// An address that is not one is refused with its message and not kept; typing again clears the message.
		settings.EmailAddressInput.value = "parent.example.com";
		settings.EmailAddressInput.Submit();
		Assert.Equal("Please type a valid e-mail address.", settings.InValidEmailMessage.text);
		Assert.Null(settings.EmailAddress);
		settings.EmailAddressInput.value = "parent@example.com";
		Assert.Equal("", settings.InValidEmailMessage.text);
		settings.EmailAddressInput.Submit();

		// The toggle shows notifications on; a click switches them off.
		Assert.True(settings.NortificationToggle.value);
		Click(Corner + "Notifications");
		Click(Corner + "Back");

		Engine.Reset();
		Boot();
		settings = AdultSettings.Get;
		Assert.Equal(AdultSettingsSerialized.GameLengthPreset.Long, settings.GameLength);
		Assert.True(settings.StoryLengthSelected[2].enabled);
		Assert.True(settings.IsPinLocked);
		Assert.Equal("parent@example.com", settings.EmailAddress);
		Assert.True(settings.IsNortificationDisabled);
		Click(ParentsCorner);
		EnterPIN(1, 2, 3, 4);
		Assert.Equal("parent@example.com", settings.EmailAddressInput.value);
		Assert.False(settings.NortificationToggle.value);
		// Switched on again, that is saved: the corner skips only the toggle's first call, as it starts.
		Click(Corner + "Notifications");
		Assert.False(settings.IsNortificationDisabled);
	}

	[Fact]
	public void CreditsAndTheParentsInfoPageOpenFromTheParentsCornerAndGoBack()
	{
		Boot();
		Click(ParentsCorner);
		EnterPIN(7, 7, 7, 7);
		Click(Corner + "Credits");
		Assert.Equal(MenuManager.MenuType.Credits, MenuManager.Get.ActiveMenuType);
		Assert.False(AdultSettings.Get.gameObject.activeSelf);
		CreditMenu credits = MenuManager.Get.GetComponentsInChildren<CreditMenu>(true)[0];
		Assert.True(credits.gameObject.activeSelf);
		Click(Menus + "Credits/Close");
		Assert.Equal(MenuManager.MenuType.AdultSettings, MenuManager.Get.ActiveMenuType);
		Assert.True(AdultSettings.Get.gameObject.activeSelf);
		Assert.False(credits.gameObject.activeSelf);

		// The information page opens over the corner; its close button hides it and leaves the corner.
		Menu info = PopUpManager.Get.ParentsInfoPopupHandler;
		Assert.False(info.gameObject.activeSelf);
		Click(Corner + "Info");
		Assert.True(info.gameObject.activeSelf);
		Click("UI Root (2D)/PopUps/ParentsInfo/Close");
		Assert.False(info.gameObject.activeSelf);
		Assert.True(AdultSettings.Get.gameObject.activeSelf);
		Assert.Equal(MenuManager.MenuType.AdultSettings, MenuManager.Get.ActiveMenuType);
	}
}
