/*
 * Walks the front end's screens from a booted start: the title screen, the profile popups, sound
 * options, dinosaur select with renaming, collections and awards, and the message box and
 * notification queue. Each test sets up saved state through ProfileTests helpers or by writing
 * achievement counts directly. It then clicks controls by scene path and reads the menu handlers'
 * fields. The two helpers check where a play click led and find a pickup event by key.
 */
using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using Xunit;

public class FrontEndTests : EngineTest
{
	/// <summary>
	/// No frames run between the click and this check, so the click itself must already have
	/// switched the scene manager to the game scene and fixed the starting dinosaur.
	/// </summary>
	static void AssertGameStartsWith(PlayerManager.DinosaurType dinosaur)
	{
		Assert.Equal(SceneManager.SCENE_ID.eGAME_SCENE, SceneManager.Get.ActiveScene);
		Assert.Equal(dinosaur, GameManager.Get().GetInitialDinosaurType());
	}

	/// <summary>
	/// First throws when no event has the key, so a misspelt key fails the test instead of yielding
	/// null. Setting AchieveCount on the result stands in for finding the item in play.
	/// </summary>
	static PickupAchievementEvent Pickup(string key)
	{
		return AchievementManager.Get.mPickupAchievementEvents.First(e => e.EventName == key);
	}

	[Fact]
	public void TitleScreenShowsTheButtonsAndNameOfWhatThePlayerHasAndAFirstPlayStartsTheGame()
	{
		Boot();
		TitleScreenMenuHandler title = TitleScreenMenuHandler.Get();
		Assert.Equal(MenuManager.MenuType.TitleScreen, MenuManager.Get.ActiveMenuType);
		Assert.True(title.gameObject.activeSelf);
		Assert.False(AdultSettings.Get.gameObject.activeSelf);
		Assert.False(title.StoryBookButton.gameObject.activeSelf);
		Assert.False(title.CollectionsButton.gameObject.activeSelf);
		// There is no profile yet, so the label is empty; it reads "By: " and the profile's name
		// once the title screen is shown again with one.
		Assert.Equal("", title.Userlabel.text);

		// A first play asks for a profile and starts the game with the first egg, the first-time path.
		Click(Menus + "TitleScreen/Play");
		CreateUserPopUp create = PopUpManager.Get.UserProfilePopupHandler.CreateAccountRoot;
		Assert.True(create.gameObject.activeSelf);
		create.UserNameLabel.value = "Mia";
		create.UserAgeLabel.value = "6";
		Click(CreateAccount + "OK");
		AssertGameStartsWith(PlayerManager.DinosaurType.Cerasinops);

		// Back on the next start, after that game: the egg hatched, a book made and a fossil found.
		Engine.Reset();
		Boot();
		title = TitleScreenMenuHandler.Get();
		ProfileTests.Hatch(UserProfileManager.Get.Users[0], PlayerManager.DinosaurType.Cerasinops);
		StorybookManager.Get.Storybooks.AddFolder(0, "Book0");
		Pickup("fossil_ammonite").AchieveCount = 1;
		Click(Menus + "TitleScreen/Play");
		// With a hatched dinosaur, Play opens dinosaur select instead of starting the game
		// straight away.
		Assert.Equal(MenuManager.MenuType.DinoSelect, MenuManager.Get.ActiveMenuType);
		Click(Menus + "DinoSelect/Back");
		Assert.True(title.gameObject.activeSelf);
		Assert.True(title.StoryBookButton.gameObject.activeSelf);
		Assert.True(title.CollectionsButton.gameObject.activeSelf);
		Assert.Equal("By: Mia", title.Userlabel.text);
	}

	[Fact]
	public void WithSeveralProfilesPlayAsksWhoIsPlayingAndGoesOnWithTheChosenOne()
	{
		Boot();
		ProfileTests.AddProfile("Mia", "6");
		UserProfile sam = ProfileTests.AddProfile("Sam", "5");
		Click(Menus + "TitleScreen/Play");
		LoginUserPopUp login = PopUpManager.Get.UserProfilePopupHandler.MultipleAccountRoot;
		Assert.True(login.gameObject.activeSelf);
		// Only active labels count. They list the profiles in the order they were added, and no
		// profile is active until one is chosen.
		Assert.Equal(new[] { "Mia", "Sam" }, login.UserNameLabels.Where(label => label.gameObject.activeSelf).Select(label => label.text));
		Assert.Null(UserProfileManager.Get.FetchActiveProfile());

		// User1 is the second label, counting from zero, so this picks the second profile added.
		Click("UI Root (2D)/PopUps/UserProfilePopUp/MultipleAccounts/User1");
		Assert.False(login.gameObject.activeSelf);
		Assert.Same(sam, UserProfileManager.Get.FetchActiveProfile());
		AssertGameStartsWith(PlayerManager.DinosaurType.Cerasinops);
	}

	[Fact]
	public void SoundOptionsSetTheVolumeAndPauseTheMusicAndKeepThem()
	{
		Boot();
		Click(Menus + "TitleScreen/Settings");
		Assert.Equal(MenuManager.MenuType.SettingsScreen, MenuManager.Get.ActiveMenuType);
		SoundOptions options = SoundOptions.Get();
		Assert.True(options.gameObject.activeInHierarchy);
		// The slider's value is set directly; the check after re-entering shows it reached
		// AudioListener.volume as 0.25.
		options.SFXSlider.value = 0.25f;
		Click(Menus + "SettingsScreen/SoundOptions/Music");
		// The controllers are found once, and the later checks read the same objects, so the pause
		// has to hold across leaving and re-entering the screen.
		PlaylistController[] playlists = Object.FindObjectsOfType<PlaylistController>();
		Assert.NotEmpty(playlists);
		Assert.All(playlists, playlist => Assert.True(playlist.IsPaused));

		// Out to the title screen and in again: the choices stay.
		Click(Menus + "SettingsScreen/Back");
		RunSeconds(1);
		Click(Menus + "TitleScreen/Settings");
		Assert.Equal(0.25f, AudioListener.volume);
		Assert.False(options.MusicToggle.value);
		Assert.All(playlists, playlist => Assert.True(playlist.IsPaused));

		// The same button again unpauses every playlist.
		Click(Menus + "SettingsScreen/SoundOptions/Music");
		Assert.All(playlists, playlist => Assert.False(playlist.IsPaused));
	}

	[Fact]
	public void DinoSelectShowsTheProfilesDinosaursRenamesOneAndPlaysTheChosenHatchedOne()
	{
		Boot();
		UserProfile mia = ProfileTests.AddProfile("Mia", "6");
		ProfileTests.Hatch(mia, PlayerManager.DinosaurType.Cerasinops);
		ProfileTests.Hatch(mia, PlayerManager.DinosaurType.Triceratops);
		Click(Menus + "TitleScreen/Play");
		DinoSelectScreenMenuHandler select = MenuManager.Get.GetComponentInChildren<DinoSelectScreenMenuHandler>();
		Assert.Equal(MenuManager.MenuType.DinoSelect, MenuManager.Get.ActiveMenuType);
		Dictionary<PlayerManager.DinosaurType, DinoSelectScreenDraggableDino> cards = select.DraggableDinos.ToDictionary(card => card.TypeOfDinosaur);
		DinoSelectScreenDraggableDino cera = cards[PlayerManager.DinosaurType.Cerasinops];
		DinoSelectScreenDraggableDino trixie = cards[PlayerManager.DinosaurType.Triceratops];
		DinoSelectScreenDraggableDino steggy = cards[PlayerManager.DinosaurType.Stegosaurus];
		// Cerasinops shows the name Cera without one being given. Triceratops, the last hatched,
		// carries the new banner. Stegosaurus is still an egg, and Dromiceiomimus shows its
		// special banner without being hatched.
		Assert.Equal("Cera", cera.NameOfDino.text);
		Assert.True(cera.BabyDino.activeSelf);
		Assert.True(trixie.NewlyHatchedDinoBanner.activeSelf);
		Assert.False(steggy.NewlyHatchedDinoBanner.activeSelf);
		Assert.Equal("Not hatched yet", steggy.NameOfDino.text);
		Assert.True(steggy.Egg.activeSelf);
		Assert.True(cards[PlayerManager.DinosaurType.Dromiceiomimus].SpecialBanner.activeSelf);

		// The carousel settles on the newest hatchling.
		RunSeconds(0.6f);
		Assert.Same(trixie.gameObject, select.CenterHandler.centeredObject);
		Assert.True(select.SelectButton.isEnabled);

		// Renaming checks the name as creating a profile does; an egg cannot be played.
		Click(Menus + "DinoSelect/ScrollView/Grid/" + cera.name + "/Rename");
		DinoNamePopUphandler naming = PopUpManager.Get.DinoNamePopup;
		Assert.True(naming.gameObject.activeSelf);
		Assert.True(naming.FemaleToggle.value);
		// A rejected name shows the error, keeps the popup open and leaves the saved name
		// unchanged. It also clears the input, which turns Play off.
		naming.NameInput.value = "Badword";
		Click("UI Root (2D)/PopUps/DinoNamePopUp/Play");
		Assert.Equal("Please choose a nicer name.", naming.ErrorMessage.text);
		Assert.True(naming.gameObject.activeSelf);
		Assert.Equal("Cera", mia.DinoDataArray[0].mDinoName);
		// The name wiped leaves Play off until one is typed.
		Assert.False(naming.PlayButton.isEnabled);
		// Once accepted, the name reaches both the card's label and the profile's saved dinosaur
		// data.
		naming.NameInput.value = "Daisy";
		Click("UI Root (2D)/PopUps/DinoNamePopUp/Play");
		Assert.False(naming.gameObject.activeSelf);
		Assert.Equal("Daisy", cera.NameOfDino.text);
		Assert.Equal("Daisy", mia.DinoDataArray[0].mDinoName);

		select.CenterHandler.CenterOn(steggy.transform);
		// Click sends OnClick whatever isEnabled says, so the next two clicks check that the
		// handlers themselves refuse an egg and that the front end stays loaded.
		Assert.False(select.SelectButton.isEnabled);
		Click(Menus + "DinoSelect/Select");
		Click(Menus + "DinoSelect/Play");
		Assert.Equal(SceneManager.SCENE_ID.eFRONT_END_SCENE, SceneManager.Get.ActiveScene);

		select.CenterHandler.CenterOn(trixie.transform);
		// On a hatched dinosaur, Select alone starts the game and clears that dinosaur's
		// newly-hatched flag.
		Click(Menus + "DinoSelect/Select");
		AssertGameStartsWith(PlayerManager.DinosaurType.Triceratops);
		Assert.False(mia.DinoDataArray.First(dino => dino.mDinoType == PlayerManager.DinosaurType.Triceratops).mIsNewlyHatched);
	}

	[Fact]
	public void CollectionsAndAwardsListWhatWasFoundAndWonWithTheRecentOnesMarkedNew()
	{
		Boot();
		// What earlier games found and won: two fossils and a rock, the fern just now, and the rock's award.
		Pickup("fossil_ammonite").AchieveCount = 1;
		Pickup("fossil_fern").AchieveCount = 1;
		Pickup("mineral_quartz").AchieveCount = 1;
		AchievementManager.Get.mAwardAchievementEvents.First(e => e.EventName == "Rock Collector").AchieveCount = 1;
		AchievementManager.Get.RecentlyAchieved.RecentCollectedList.Add("fossil_fern");
		AchievementManager.Get.RecentlyAchieved.RecentAwards.Add("Rock Collector");
		// This is made last. Click finds controls with GameObject.Find, which skips inactive
		// objects, so the Collections button has to be showing by now.
		ProfileTests.Hatch(ProfileTests.AddProfile("Mia", "7"), PlayerManager.DinosaurType.Cerasinops);

		Click(Menus + "TitleScreen/Collections");
		Assert.Equal(MenuManager.MenuType.Collections, MenuManager.Get.ActiveMenuType);
		CollectionsScreenMenuHandler collections = MenuManager.Get.GetComponentInChildren<CollectionsScreenMenuHandler>();
		CollectableDragItem[] items = collections.Table.GetComponentsInChildren<CollectableDragItem>();
		// Unfound items such as Trilobite are still listed, without a tick, and only the entry in
		// the recent list gets the new mark.
		Assert.Equal(new[] { "Ammonite", "Fern Fossil", "Quartz", "Trilobite" }, items.Select(item => item.Titile.text));
		Assert.Equal(new[] { true, true, true, false }, items.Select(item => item.Tick.activeSelf));
		Assert.Equal(new[] { false, true, false, false }, items.Select(item => item.NewIcon.activeSelf));

		// Leaving clears the marks.
		Click(Menus + "Collections/Back");
		Assert.Equal(MenuManager.MenuType.TitleScreen, MenuManager.Get.ActiveMenuType);
		// Leaving empties the recent list itself, not just the icons.
		Assert.Empty(AchievementManager.Get.RecentlyAchieved.RecentCollectedList);

		// The awards screen, as the game's menu opens it (its back button returns to that menu).
		MenuManager.Get.ShowMenuByType(MenuManager.MenuType.AwardsScreen);
		AwardsScreenMenuHandler awards = MenuManager.Get.GetComponentInChildren<AwardsScreenMenuHandler>();
		AchievementViewItem[] won = awards.ItemsTable.GetComponentsInChildren<AchievementViewItem>();
		// The icon and the new mark show only for the award with a count, which is also the one in
		// the recent awards list.
		Assert.Equal(new[] { "Chatterbox", "Fossil Hunter", "Rock Collector" }, won.Select(item => item.AchievementTitleLabel.text));
		Assert.Equal(new[] { false, false, true }, won.Select(item => item.IconGameObject.activeSelf));
		Assert.Equal(new[] { false, false, true }, won.Select(item => item.NewIcon.activeSelf));
	}

	[Fact]
	public void MessageBoxAndNotificationsShowTheirTextsInOrderAndOkClosesTheBox()
	{
		Boot();
		MessageBox.Show("First message", true, true);
		Assert.True(MessageBox.IsVisible());
		// The box is fetched once and reused below, and the non-blocking message appears in this
		// same object.
		MessageBox box = Object.FindObjectsOfType<MessageBox>()[0];
		Assert.Equal("First message", box.MessageTextLabel.text);
		Assert.True(box.OkButton.activeSelf);
		Click("Managers/MessageBox/OkButton");
		Assert.False(MessageBox.IsVisible());

		// A box without OK stays until it is hidden; a tap on it does nothing.
		MessageBox.ShowNotBlocking("Second message");
		Assert.Equal("Second message", box.MessageTextLabel.text);
		Assert.False(box.OkButton.activeSelf);
		// A click on the box itself, not on a button, leaves it visible.
		Click("Managers/MessageBox");
		Assert.True(MessageBox.IsVisible());
		MessageBox.Hide();
		Assert.False(MessageBox.IsVisible());

		// Notices wait while the game's menu is not the active one, then show one after another.
		NotificationMessageQueue queue = MenuManager.Get.transform.parent.GetComponentInChildren<NotificationMessageQueue>();
		queue.ShowInformationNotification("Good morning");
		queue.ShowChapterNotification("Well done");
		RunSeconds(1);
		Assert.False(queue.IsNotificationOnPlay());
		// Once the previous menu is forced to the game's menu, one frame is enough for the first
		// notice, while the second waits its turn.
		MenuManager.Get.ForceSetPreviousMenuType(MenuManager.MenuType.ExplorationUI);
		RunFrames(1);
		Assert.True(queue.InformationNotification.gameObject.activeSelf);
		Assert.Equal("Good morning", queue.InformationNotification.Heading.text);
		Assert.False(queue.ChapterNotification.gameObject.activeSelf);
		// After the first notice's lifetime plus a margin, it has closed and the chapter notice
		// has taken its place.
		RunSeconds(queue.LifeTimeForPopupInSeconds + 1.5f);
		Assert.False(queue.InformationNotification.gameObject.activeSelf);
		Assert.True(queue.ChapterNotification.gameObject.activeSelf);
		Assert.Equal("Well done", queue.ChapterNotification.Heading.text);
	}
}
