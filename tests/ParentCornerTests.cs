using System.Linq;
using UnityEngine;
using Xunit;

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
		AdultSettings.Get.ButtonBack();
		Assert.Equal(MenuManager.MenuType.TitleScreen, MenuManager.Get.ActiveMenuType);
	}

	[Fact]
	public void PINSetInTheParentsCornerLocksPlayUntilItIsEntered()
	{
		Boot();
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
		Boot();
		SetPINAndLockPlay(2, 5, 8, 0);

		Engine.Reset();
		Boot();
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

	[Fact]
	public void ParentsCornerSettingsAreSavedAndReadBackOnTheNextStart()
	{
		Boot();
		SetPINAndLockPlay(1, 2, 3, 4);
		TitleScreenMenuHandler.Get().OnPressAdultSettingsButton();
		EnterPIN(1, 2, 3, 4);
		AdultSettings settings = AdultSettings.Get;
		settings.ButtonGameLong();
		Assert.Equal(new[] { false, false, true, false }, settings.StoryLengthSelected.Select(sprite => sprite.enabled));

		// An address that is not one is refused with its message and not kept.
		settings.EmailAddressInput.value = "parent.example.com";
		settings.OnEmailAddressSubmit();
		Assert.Equal("Please type a valid e-mail address.", settings.InValidEmailMessage.text);
		Assert.Null(settings.EmailAddress);
		settings.EmailAddressInput.value = "parent@example.com";
		settings.OnChangeEmailAddress();
		settings.OnEmailAddressSubmit();
		Assert.Equal("", settings.InValidEmailMessage.text);

		// The toggle shows notifications on; a click switches them off.
		Assert.True(settings.NortificationToggle.value);
		settings.NortificationToggle.value = false;
		settings.ButtonBack();

		Engine.Reset();
		Boot();
		settings = AdultSettings.Get;
		Assert.Equal(AdultSettingsSerialized.GameLengthPreset.Long, settings.GameLength);
		Assert.True(settings.StoryLengthSelected[2].enabled);
		Assert.True(settings.IsPinLocked);
		Assert.Equal("parent@example.com", settings.EmailAddress);
		Assert.True(settings.IsNortificationDisabled);
		TitleScreenMenuHandler.Get().OnPressAdultSettingsButton();
		EnterPIN(1, 2, 3, 4);
		Assert.Equal("parent@example.com", settings.EmailAddressInput.value);
		Assert.False(settings.NortificationToggle.value);
	}

	[Fact]
	public void CreditsAndTheParentsInfoPageOpenFromTheParentsCornerAndGoBack()
	{
		Boot();
		TitleScreenMenuHandler.Get().OnPressAdultSettingsButton();
		EnterPIN(7, 7, 7, 7);
		AdultSettings.Get.ShowCredits();
		Assert.Equal(MenuManager.MenuType.Credits, MenuManager.Get.ActiveMenuType);
		Assert.False(AdultSettings.Get.gameObject.activeSelf);
		CreditMenu credits = MenuManager.Get.GetComponentsInChildren<CreditMenu>(true)[0];
		Assert.True(credits.gameObject.activeSelf);
		credits.OnPressClose();
		Assert.Equal(MenuManager.MenuType.AdultSettings, MenuManager.Get.ActiveMenuType);
		Assert.True(AdultSettings.Get.gameObject.activeSelf);
		Assert.False(credits.gameObject.activeSelf);

		// The information page opens over the corner; its close button hides it and leaves the corner.
		Menu info = PopUpManager.Get.ParentsInfoPopupHandler;
		Assert.False(info.gameObject.activeSelf);
		AdultSettings.Get.OpenParentInfoPopup();
		Assert.True(info.gameObject.activeSelf);
		info.Hide();
		Assert.False(info.gameObject.activeSelf);
		Assert.True(AdultSettings.Get.gameObject.activeSelf);
		Assert.Equal(MenuManager.MenuType.AdultSettings, MenuManager.Get.ActiveMenuType);
	}
}
