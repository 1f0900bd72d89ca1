using System.Linq;
using UnityEngine;
using Xunit;

public class ProfileTests : EngineTest
{
	// The parents' corner's empty slot opens the create popup; the parent types a name and an age and confirms.
	static CreateUserPopUp Create(string name, string age)
	{
		AdultSettings.Get.AddNewAccount();
		CreateUserPopUp create = PopUpManager.Get.UserProfilePopupHandler.CreateAccountRoot;
		Assert.True(create.gameObject.activeSelf);
		create.UserNameLabel.value = name;
		create.UserAgeLabel.value = age;
		create.CreateUserProfile();
		return create;
	}

	[Fact]
	public void ProfileCreatedInTheParentsCornerIsSavedAndReadBackAfterARestart()
	{
		Boot();
		TitleScreenMenuHandler.Get().OnPressAdultSettingsButton();
		CreateUserPopUp create = Create("Mia", "7");
		Assert.False(create.gameObject.activeSelf);
		Assert.Equal("Mia", AdultSettings.Get.UserButtons[0].ButtonText.text);
		Assert.True(AdultSettings.Get.UserButtons[1].IsEmpty);

		Engine.Reset();
		Boot();
		UserProfile mia = Assert.Single(UserProfileManager.Get.Users);
		Assert.Equal("Mia", mia.Name);
		Assert.Equal(ProfileAgeBands.Age6to7, mia.GetAgeBand());
		Assert.Equal(GameManager.Get().GameRules.PREMADE_DINO_NAMES, mia.DinoDataArray.Select(dino => dino.mDinoName));
		Assert.Equal(PlayerManager.DinosaurType.Cerasinops, mia.DinoDataArray[0].mDinoType);
		Assert.DoesNotContain(mia.DinoDataArray, dino => dino.mHatched);

		TitleScreenMenuHandler.Get().OnPressAdultSettingsButton();
		Assert.Equal("Mia", AdultSettings.Get.UserButtons[0].ButtonText.text);
	}

	[Fact]
	public void CreatePopUpRefusesAnEmptyTakenOrRudeNameAndAnImpossibleAge()
	{
		Boot();
		TitleScreenMenuHandler.Get().OnPressAdultSettingsButton();
		Create("Sam", "5");

		CreateUserPopUp create = Create("", "5");
		Assert.Equal("Please type your name.", create.ErrorMessage.text);
		create = Create("SAM", "5");
		Assert.Equal("That name is taken. Please try another one.", create.ErrorMessage.text);
		create = Create("Ben", "121");
		Assert.Equal("Please type a real age.", create.ErrorMessage.text);

		// The list is checked in lower case, inside longer words too; the rude name is wiped.
		create = Create("MrBadWordy", "5");
		Assert.Equal("Please choose a nicer name.", create.ErrorMessage.text);
		Assert.Equal("", create.UserNameLabel.value);
		Assert.True(create.gameObject.activeSelf);

		Assert.Equal(new[] { "Sam" }, UserProfileManager.Get.Users.Select(user => user.Name));
	}
}
