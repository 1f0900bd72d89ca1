using System;
using System.Linq;
using UnityEngine;
using Xunit;

/// <summary>
/// Play and progress on the game level, as the player drives the dinosaur: achievements, collections and awards,
/// needs, chapters and days, idle.
/// </summary>
public class ProgressTests : EngineTest
{
	public override void Dispose()
	{
		base.Dispose();
		Engine.Hosts.Clear();
	}

	// A tap where the main camera sees the point.
	static void Tap(Vector3 world)
	{
		Vector2 at = Camera.main.WorldToScreenPoint(world);
		Finger(at, TouchPhase.Began);
		Finger(at, TouchPhase.Ended);
		Engine.RunFrame();
	}

	// A tap on the need icon shown over the player's head.
	static void TapIcon()
	{
		Tap(NurturingIconHandler.Get().Icons.First(icon => icon.activeSelf).transform.position);
	}

	// A finger on the pad, slid ahead and held until the condition holds, then lifted: with a pickup or prop in
	// reach ahead, the dinosaur is routed to it.
	static void DriveUntil(Func<bool> there)
	{
		Drive(900, there);
		Assert.True(there());
	}

	// Drives until the dinosaur looks at the pickup or prop (the one the lifted finger routes it to), lifts the
	// finger and lets it get there.
	static void GoTo(MonoBehaviour target)
	{
		DriveUntil(() => NurturingResourceManager.Get().GetClosestPickUp() == target);
		RunSeconds(3);
	}

	// Runs frames until the condition holds, for at most the given time of play, and asserts that it came to hold.
	static void Play(Func<bool> until, float seconds)
	{
		RunFramesUntil(until, seconds);
		Assert.True(until());
	}

	static void RunUntilShown(NotificationMessageView view)
	{
		Play(() => view.gameObject.activeSelf, 30);
	}

	static void AssertNear(Vector3 expected, Vector3 actual)
	{
		Assert.InRange(Vector3.Distance(expected, actual), 0f, 0.1f);
	}

	static T Find<T>(string name) where T : Component
	{
		return UnityEngine.Object.FindObjectsOfType<T>().Single(c => c.name == name);
	}

	// The count DataStorage keeps for an event, or null.
	static string Stored(string eventName)
	{
		return DataStorage.Get().DoesFileExist("achieved_" + eventName) ? DataStorage.Get().ReadAllText("achieved_" + eventName) : null;
	}

	static string[] Inventory()
	{
		return InventoryManager.Get().mInventoryItemList.Select(item => item.mAchievementKey).ToArray();
	}

	// Ahead of the Apatosaurus: the meadow counts as terrain and names its area, and counts again when played again
	// after going home; the stalagmite counts as an interaction, stored, and unlocks the fossil it hides, shown after
	// its reveal; the fossils picked up count by key and by kind with a notice each, and the last completes the
	// fossils' award, saved among the recent awards and read back on the next start.
	[Fact]
	public void FindsCountTowardTheirEventsUnlockTheHiddenFossilAndCompleteTheAwardReadBackOnTheNextStart()
	{
		DinoBehavior player = StartGame(PlayerManager.DinosaurType.Apatosaurus);
		NotificationMessageQueue queue = MenuManager.Get.ExplorationUI.NotificationQueue;
		DriveUntil(() => player.transform.position.z > GameLevel.MeadowAt.z);
		RunUntilShown(queue.AreaNotification);
		Assert.Equal("Sunny Meadow", queue.AreaNotification.Heading.text);
		Assert.Equal(1, AchievementManager.Get.mTerrainAchievementEvents.Single(e => e.EventName == "Meadow").AchieveCount);

		// Home, once Darwin has told of the storybook, and playing again: the meadow reached again counts again.
		Click("ExplorationUI/HomeButton");
		Click("GoHomePopUp/Yes");
		Play(() => Application.loadedLevelName == "DinoFrontEnd", 30);
		RunUntil(() => BubbleTextHandler.Get().MessageOnDisplay != null, 5);
		RunUntil(() => BubbleTextHandler.Get().MessageOnDisplay == null, 10);
		Click("StoryBook/Back");
		RunSeconds(1.5f);
		player = StartGame(PlayerManager.DinosaurType.Apatosaurus);
		queue = MenuManager.Get.ExplorationUI.NotificationQueue;
		DriveUntil(() => player.transform.position.z > GameLevel.MeadowAt.z);
		RunSeconds(3);
		Assert.Equal(1, AchievementManager.Get.mTerrainAchievementEvents.Single(e => e.EventName == "Meadow").AchieveCount);

		LavaFossilsHandler hidden = Find<LavaFossilsHandler>("StalagmiteFossil");
		Assert.False(hidden.CollectPrefab.activeSelf);
		DriveUntil(() => Stored("eStalagmite") != null);
		Assert.Equal("1", Stored("eStalagmite"));
		RunFrames(2);
		Assert.Equal("1", Stored("Stalagmite"));
		Assert.True(hidden.CollectAnimationObject.activeSelf);
		Assert.False(CameraManager.MainCamera.enabled);
		RunSeconds(6);
		Assert.True(hidden.CollectPrefab.activeSelf);

		DriveUntil(() => Inventory().Length == 1);
		RunUntilShown(queue.CollectableNotification);
		Assert.Equal("Bug Fossil", queue.CollectableNotification.Heading.text);
		Assert.Equal("1", Stored("fossil_trilobite"));
		GoTo(Find<Pickup>("fossil_ammonite"));
		GoTo(Find<Pickup>("fossil_fern"));
		Assert.Equal(new[] { "fossil_trilobite", "fossil_ammonite", "fossil_fern" }, Inventory());
		Assert.Equal("3", Stored("eFossil"));
		Assert.Equal("1", Stored("Fossil Hunter"));
		RunUntilShown(queue.AchivementNotification);
		Assert.Equal("Fossil Hunter", queue.AchivementNotification.SubHeading.text);
		Assert.Empty(Engine.Exceptions);

		Engine.Reset();
		Boot();
		Assert.Equal(new[] { "Fossil Hunter" }, AchievementManager.Get.RecentlyAchieved.RecentAwards);
		Assert.True(AchievementManager.Get.mAwardAchievementEvents.Single(e => e.EventName == "Fossil Hunter").CheckIfAchieved());
	}

	// Ahead of the Spinosaurus: the rock, reached, breaks as the dinosaur's interaction plays into a fossil, which
	// enters the inventory when walked into; the quartz completes the rocks' award. The collections screen, opened
	// from the HUD, shows both found and new among the rest, the awards screen the award; leaving each clears its
	// marks, and the HUD's badges follow.
	[Fact]
	public void CollectedFindsEnterTheInventoryAndTheCollectionsAndAwardsScreensShowThem()
	{
		StartGame(PlayerManager.DinosaurType.Spinosaurus);
		PickupProp rock = Find<PickupProp>("FossilRock");
		GoTo(rock);
		Assert.True(rock == null);
		DriveUntil(() => Inventory().Length == 1);
		string fossil = Inventory()[0];
		Assert.StartsWith("fossil_", fossil);
		GoTo(Find<Pickup>("Quartz"));
		Assert.Equal(new[] { fossil, "mineral_quartz" }, Inventory());

		// The arrow opens the menu buttons, hiding the friends' icons, and closes them again.
		ExplorationUIMenuHandler hud = MenuManager.Get.ExplorationUI;
		Click("MenuButtons/Arrow");
		Assert.False(hud.FriendsIconHandler.gameObject.activeSelf);
		Click("MenuButtons/Arrow");
		RunSeconds(0.5f);
		Assert.True(hud.FriendsIconHandler.gameObject.activeSelf);
		Click("MenuButtons/Collection");
		CollectionsScreenMenuHandler collections = MenuManager.Get.GetComponentInChildren<CollectionsScreenMenuHandler>();
		var items = collections.Table.GetComponentsInChildren<CollectableDragItem>().Select(item => (key: item.Icon.mainTexture.name, found: item.Tick.activeSelf, isNew: item.NewIcon.activeSelf)).ToArray();
		Assert.Equal(4, items.Length);
		Assert.Equal(new[] { fossil, "mineral_quartz" }.OrderBy(key => key), items.Where(item => item.found).Select(item => item.key).OrderBy(key => key));
		Assert.All(items, item => Assert.Equal(item.found, item.isNew));
		Click(Menus + "Collections/Back");
		Assert.Equal(MenuManager.MenuType.ExplorationUI, MenuManager.Get.ActiveMenuType);
		Assert.False(hud.NewlyCollectionsCounter.transform.parent.gameObject.activeSelf);
		Assert.Equal("1", hud.NewlyAwardCounter.text);

		Click("MenuButtons/Awards");
		AwardsScreenMenuHandler awards = MenuManager.Get.GetComponentInChildren<AwardsScreenMenuHandler>();
		var won = awards.ItemsTable.GetComponentsInChildren<AchievementViewItem>().Select(item => (item.AchievementTitleLabel.text, item.IconGameObject.activeSelf, item.NewIcon.activeSelf));
		Assert.Equal(new[] { ("Chatterbox", false, false), ("Fossil Finder", false, false), ("Rock Finder", true, true) }, won);
		Click(Menus + "Awards/Back");
		Assert.False(hud.NewlyAwardCounter.transform.parent.gameObject.activeSelf);
		Assert.Empty(Engine.Exceptions);
	}

	// The Cerasinops, left idle, has its needs fall as the session length sets, until hunger reaches its threshold
	// first and shows its icon. A tap on it sends the footprint guide to the grass and turns her to it: the carcass
	// on the way gives the wrong-food hint, the grass refills hunger and is eaten up. Love and thirst follow: love's
	// guide leads to her mother, who refills it; back at the grass, not hungry, she gets that hint; thirst's guide
	// leads to the water, which refills it. The grass grows back; hungry again in the water, her icon still takes its tap.
	[Fact]
	public void NeedsFallAndTheirIconsRouteToWhatRefillsThem()
	{
		DinoBehavior player = StartGame();
		NurturingIconHandler icons = NurturingIconHandler.Get();
		Play(() => player.CurrentFeeling() == PlayerManager.NurturingType.Hunger, 300);
		Assert.Equal(new[] { 40f, 40f, 40f }, new[] { PlayerManager.NurturingType.Love, PlayerManager.NurturingType.Hunger, PlayerManager.NurturingType.Thirst }.Select(need => (float)Math.Round(player.GetCurrentNurturingByType((int)need))));
		Assert.InRange(player.GetCurrentNurturingByType((int)PlayerManager.NurturingType.Tired), 65f, 68f);
		Assert.InRange(Find<UISlider>("Hunger").value, 0.39f, 0.41f);
		RunFrames(1);
		Assert.True(icons.Icons[0].activeSelf);

		Pickup grass = Find<Pickup>("Grass");
		RunSeconds(1);
		TapIcon();
		AssertNear(grass.transform.position, icons.GetResourceHelper().GetDestination());
		Assert.InRange(Vector3.Angle(player.GetForwardVector(), grass.transform.position - player.transform.position), 0f, 1f);
		RunSeconds(2);
		Assert.Contains(ObjectPooler.Get().GetComponentsInChildren<Transform>(), print => print.name.StartsWith("Print") && print.gameObject.activeSelf);
		GoTo(Find<Pickup>("Carcass"));
		Assert.True(TutorialUIManager.Get().EventTriggered(TutorialUIManager.Events.WrongFood));
		Assert.False(TutorialUIManager.Get().EventTriggered(TutorialUIManager.Events.NotHungry));
		GoTo(grass);
		Assert.True(player.GetCurrentNurturingByType((int)PlayerManager.NurturingType.Hunger) > 50f);
		FoodPickUpHandler food = grass.GetComponent<FoodPickUpHandler>();
		Assert.True(food.IsFoodFinished);

		Play(() => player.CurrentFeeling() == PlayerManager.NurturingType.Love, 300);
		Pickup mother = Find<Pickup>("MotherCerasinops");
		RunSeconds(1);
		TapIcon();
		AssertNear(mother.transform.position, icons.GetResourceHelper().GetDestination());
		GoTo(mother);
		Assert.True(player.GetCurrentNurturingByType((int)PlayerManager.NurturingType.Love) > 90f);
		Assert.Equal(PlayerManager.NurturingType.Thirst, player.CurrentFeeling());

		Pickup water = Find<Pickup>("Water");
		RunSeconds(1);
		TapIcon();
		AssertNear(water.transform.position, icons.GetResourceHelper().GetDestination());
		GoTo(grass);
		Assert.True(TutorialUIManager.Get().EventTriggered(TutorialUIManager.Events.NotHungry));
		GoTo(water);
		RunSeconds(1);
		Assert.True(player.GetCurrentNurturingByType((int)PlayerManager.NurturingType.Thirst) > 50f);
		Assert.Equal(PlayerManager.NurturingType.None, player.CurrentFeeling());
		Assert.Equal(new[] { "1", "1", "1", "3" }, new[] { "eGrass", "eMom", "eWater", "eResourceRouting" }.Select(Stored));

		Play(() => !food.IsFoodFinished, 30);
		Assert.Equal(new[] { false, false, true }, food.FoodPickUps.Select(item => item.activeSelf));

		// Standing in the water, the next need's icon still takes its tap.
		Play(() => player.CurrentFeeling() == PlayerManager.NurturingType.Hunger, 300);
		RunSeconds(1);
		TapIcon();
		AssertNear(grass.transform.position, icons.GetResourceHelper().GetDestination());
		Assert.Empty(Engine.Exceptions);
	}

	// With two days a chapter and an e-mail address set in the parents' corner: the level's load starts the
	// chapter's first day, with the player at her start, the chapter's book made, the titles shown, then the book's
	// description, then Darwin's turn. Eating, the first chapter's goal, completes it with the celebration: the
	// notice, a locked pause, then the dialog. Tired, her icon leads to the nest, and going to bed ends the day: good
	// night, then good morning with her needs refilled. Going home on the last day completes the chapter: the next
	// chapter is saved, the e-mail reaches the game centre, and the front end comes back with the book open.
	[Fact]
	public void ChapterDaysRunFromTheIntroThroughTheGoalAndBedtimeToTheBookAndTheEmail()
	{
		using GameCentreServer centre = new GameCentreServer();
		foreach (string host in GameCentreServer.Hosts)
		{
			Engine.Hosts[host] = centre.Address;
		}
		Boot();
		Click(Menus + "TitleScreen/ParentsCorner");
		Click(Corner + "Length1");
		AdultSettings.Get.EmailAddressInput.value = "parent@home.example";
		AdultSettings.Get.EmailAddressInput.Submit();
		Click(Corner + "Back");
		DinoBehavior player = StartGame();
		ChapterManager chapters = ChapterManager.Get();
		Assert.Equal(GameObject.Find("cerasinopsstartpos").transform.position, player.transform.position);
		Assert.Equal(0, chapters.CurrentDay);
		Assert.Equal(new[] { 0 }, StorybookManager.Get.Storybooks.Folders.Select(folder => folder.Chapter));
		Play(() => ChapterNameLabelRoot.Get.gameObject.activeSelf, 11);
		Assert.Equal("Cera's First Day", ChapterNameLabelRoot.Get.Title.text.Trim());
		Assert.True(chapters.IsInvoking("ShowDarwin"));
		Play(() => BookDescription.Get.gameObject.activeSelf, 7);
		Assert.Equal("Cera is hungry! Help her find something to eat.", BookDescription.Get.Description.text.Trim());
		Play(() => !chapters.IsInvoking("ShowDarwin"), 6);
		Assert.False(ChapterNameLabelRoot.Get.gameObject.activeSelf);

		Play(() => player.CurrentFeeling() == PlayerManager.NurturingType.Hunger, 300);
		RunSeconds(1);
		TapIcon();
		GoTo(Find<Pickup>("Grass"));
		ExplorationUIMenuHandler hud = MenuManager.Get.ExplorationUI;
		Assert.True(AchievementManager.Get.mChapterAchievement.Achieved);
		Assert.True(ControlSystem.IsControlLocked);
		Assert.Equal("Well done! Cera finished the tale!", hud.NotificationQueue.ChapterNotification.Heading.text.Trim());
		Play(() => hud.ChapterCompletePopup.activeSelf, 10);
		Assert.False(ControlSystem.IsControlLocked);
		Click("ChapterCompletePopUp/Close");
		Assert.False(hud.ChapterCompletePopup.activeSelf);

		Play(() => player.CurrentFeeling() == PlayerManager.NurturingType.Tired, 400);
		Pickup nest = Find<Pickup>("Nest");
		RunSeconds(1);
		TapIcon();
		AssertNear(nest.transform.position, NurturingIconHandler.Get().GetResourceHelper().GetDestination());
		GoTo(nest);
		Assert.Equal("Good night, Cera! Sweet dreams.", hud.NotificationQueue.InformationNotification.Heading.text.Trim());
		Assert.Equal("1", Stored("eNest"));
		Play(() => chapters.CurrentDay == 1, 10);
		RunUntilShown(hud.NotificationQueue.InformationNotification);
		Assert.Equal("Good morning, Cera!", hud.NotificationQueue.InformationNotification.Heading.text.Trim());
		Assert.All(new[] { PlayerManager.NurturingType.Love, PlayerManager.NurturingType.Hunger, PlayerManager.NurturingType.Thirst, PlayerManager.NurturingType.Tired }, need => Assert.InRange(player.GetCurrentNurturingByType((int)need), 95f, 100f));
		Assert.Empty(Engine.Exceptions);

		// Home asks first: No plays on, Yes goes home.
		Click("ExplorationUI/HomeButton");
		Click("GoHomePopUp/No");
		Assert.False(hud.GoBackToTitleScreenPopUp.activeSelf);
		Click("ExplorationUI/HomeButton");
		Click("GoHomePopUp/Yes");
		Play(() => Application.loadedLevelName == "DinoFrontEnd", 30);
		RunFrames(1);
		Assert.Equal(MenuManager.MenuType.StoryBook, MenuManager.Get.ActiveMenuType);
		Assert.Equal(1, StorybookManager.Get.CurrentChapter);
		RunUntil(() => centre.Emails.Count > 0, 10);
		Assert.Equal("parent@home.example", Assert.Single(centre.Emails).address);
	}

	// Home at once, before the day's titles: the chapter ends there, and nothing the day started goes on over the
	// front end (its titles, Darwin telling of the next chapter, the HUD's coming in).
	[Fact]
	public void HomeBeforeTheDaysTitlesEndsWhatTheDayStarted()
	{
		StartGame();
		Assert.True(ChapterManager.Get().IsInvoking("DisplayChapterTitle"));
		Click("ExplorationUI/HomeButton");
		Click("GoHomePopUp/Yes");
		Play(() => Application.loadedLevelName == "DinoFrontEnd", 30);
		RunSeconds(30);
		Assert.Null(BubbleTextHandler.Get().MessageOnDisplay);
		Assert.Empty(Engine.Exceptions);
	}

	// Left idle, the dinosaur goes into its attract after the idle time, and a tap ends it at once. The
	// follow-the-leader mode, toggled on, warps the other dinosaurs in around the player, and they follow behind
	// it; toggled off, it warps them back where they were.
	[Fact]
	public void IdleStartsTheAttractThatATapEndsAndTheFollowModeWarpsTheOthersInAndBack()
	{
		DinoBehavior player = StartGame(PlayerManager.DinosaurType.Stegosaurus);
		Animator animator = player.GetComponent<Animator>();
		int attract = Enumerable.Range(0, animator.layerCount).Single(layer => animator.GetLayerName(layer) == "Attract");
		// The idle time began as the intro ended, before the camera's glide.
		RunSeconds(2);
		Assert.False(player.IsAttract());
		Play(() => player.IsAttract(), 3);
		RunFrames(2);
		Assert.True(animator.GetCurrentAnimatorStateInfo(attract).IsName("Attract.Attract"));
		Assert.True(player.IsAttract());
		Tap(player.transform.position + new Vector3(3, 0, 3));
		Assert.False(player.IsAttract());

		DinoBehavior friend = PlayerManager.Get().GetDinoByType(PlayerManager.DinosaurType.Cerasinops);
		Vector3 before = friend.transform.position;
		Click("ExplorationUI/FollowTheLeaderButton");
		RunSeconds(0.5f);
		Assert.InRange(Vector3.Distance(friend.transform.position, player.transform.position), 9.9f, 10.1f);
		RunSeconds(8);
		Vector3 behind = friend.transform.position - player.transform.position;
		Assert.InRange(behind.magnitude, 1f, 5f);
		Assert.True(Vector3.Dot(behind, player.GetForwardVector()) < 0f);
		Click("ExplorationUI/FollowTheLeaderButton");
		Assert.InRange(Vector3.Distance(friend.transform.position, before), 0f, 1.5f);
		Assert.Empty(Engine.Exceptions);
	}
}
