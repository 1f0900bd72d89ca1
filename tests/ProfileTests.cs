using System.IO;
using System.Linq;
using UnityEngine;
using Xunit;

public class ProfileTests : EngineTest
{
	// The parents' corner's add button opens the create popup; the parent types a name and an age and confirms.
	static CreateUserPopUp Create(string name, string age)
	{
		Click(Corner + "AddProfile");
		CreateUserPopUp create = PopUpManager.Get.UserProfilePopupHandler.CreateAccountRoot;
		Assert.True(create.gameObject.activeSelf);
		create.UserNameLabel.value = name;
		create.UserAgeLabel.value = age;
		Click(CreateAccount + "OK");
		return create;
	}

	// A parent adds a child in the parents' corner (no PIN set yet) and goes back to the title screen.
	internal static UserProfile AddProfile(string name, string age)
	{
		Click(Menus + "TitleScreen/ParentsCorner");
		Create(name, age);
		Click(Corner + "Back");
		return UserProfileManager.Get.Users.Last();
	}

	// What the game saves when the profile's egg of that kind hatches (PlayerManager.SetDinoAsHatched).
	internal static void Hatch(UserProfile profile, PlayerManager.DinosaurType type)
	{
		DinoData dino = profile.DinoDataArray.First(d => d.mDinoType == type);
		dino.mHatched = true;
		dino.mIsNewlyHatched = true;
		profile.NewlyUnlockedDinoType = type;
		UserProfileManager.Get.SaveUserProfiles();
	}

	[Fact]
	public void ProfileCreatedInTheParentsCornerIsSavedAndReadBackAfterARestart()
	{
		Boot();
		Click(Menus + "TitleScreen/ParentsCorner");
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

		Click(Menus + "TitleScreen/ParentsCorner");
		Assert.Equal("Mia", AdultSettings.Get.UserButtons[0].ButtonText.text);
	}

	[Fact]
	public void CreatePopUpRefusesAnEmptyTakenOrRudeNameAnImpossibleAgeAndAFullSet()
	{
		Boot();
		Click(Menus + "TitleScreen/ParentsCorner");
		Create("Sam", "5");

		CreateUserPopUp create = Create("", "5");
		Assert.Equal("Please type your name.", create.ErrorMessage.text);
		// Typing again clears the message.
		create.UserNameLabel.value = "S";
		Assert.Equal("", create.ErrorMessage.text);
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

		// With every slot taken the corner opens no popup.
		Click(CreateAccount + "Cancel");
		Assert.False(create.gameObject.activeSelf);
		Create("Ann", "4");
		Create("Bo", "6");
		Create("Cy", "7");
		Click(Corner + "AddProfile");
		Assert.False(create.gameObject.activeSelf);
		Assert.Equal(4, UserProfileManager.Get.Users.Count);
	}

	[Fact]
	public void ParentsCornerAddsAChildAndDeletesOneOnlyAfterConfirmingWithThePlayData()
	{
		Boot();
		AddProfile("Mia", "6");
		AddProfile("Sam", "5");
		// What earlier games left: a found fossil, a storybook, a later chapter.
		AchievementManager.Get.mPickupAchievementEvents.First(e => e.EventName == "fossil_fern").AchieveCount = 1;
		string book = Path.Combine(StorybookManager.GetStorybooksFolderName(), "Book1");
		Directory.CreateDirectory(book);
		StorybookManager.Get.Storybooks.AddFolder(1, "Book1");
		StorybookManager.Get.CurrentChapter = 1;

		Click(Menus + "TitleScreen/ParentsCorner");
		SettingsPageUserButton sam = AdultSettings.Get.UserButtons[1];
		AdultSettingsPopUp confirm = AdultSettings.Get.PopUpMessageBox;
		Click(Corner + "User1");
		Assert.True(confirm.gameObject.activeSelf);
		Assert.Equal("Do you really want to delete this player?", confirm.ConfirmationText.text);
		Click(Corner + "ConfirmPopUp/No");
		RunFrames(2);
		Assert.False(confirm.gameObject.activeSelf);
		Assert.Equal(2, UserProfileManager.Get.Users.Count);

		Click(Corner + "User1");
		Click(Corner + "ConfirmPopUp/Yes");
		Assert.Equal(new[] { "Mia" }, UserProfileManager.Get.Users.Select(user => user.Name));
		Assert.True(sam.IsEmpty);
		Assert.Equal("Empty", sam.ButtonText.text);
		Assert.False(sam.CrossIcon.activeSelf);
		Assert.False(AchievementManager.Get.mPickupAchievementEvents.First(e => e.EventName == "fossil_fern").CheckIfAchieved());
		Assert.False(StorybookManager.Get.IsAvailable());
		Assert.False(Directory.Exists(book));
		Assert.Equal(0, StorybookManager.Get.CurrentChapter);

		// The emptied slot adds a child again.
		Click(Corner + "User1");
		Assert.True(PopUpManager.Get.UserProfilePopupHandler.CreateAccountRoot.gameObject.activeSelf);

		Engine.Reset();
		Boot();
		Assert.Equal(new[] { "Mia" }, UserProfileManager.Get.Users.Select(user => user.Name));
	}
}
