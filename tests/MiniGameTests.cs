using System.Collections.Generic;
using System.IO;
using System.Linq;
using UnityEngine;
using Xunit;

public class MiniGameTests : EngineTest
{
	// The count of an interaction achievement of the profile.
	static int Count(string key)
	{
		return AchievementManager.Get.mInteractionAssetAchievementEvents.First(e => e.EventName == key).AchieveCount;
	}

	// The day's first photo, as the camera's glide after the intro takes it, starts the book; the captions of the
	// photos of play that follow it (the days' photos left out).
	static System.Func<IEnumerable<string>> FirstPhoto()
	{
		StorybookManager books = StorybookManager.Get;
		books.TakeScreenShot(ChapterManager.Get().GetChapterStartCaption(), 0f, new List<Transform>(), new StorybookEntryMetaData(eStorybookEvent.eVisual, eInteractionType.eNarrativeEvent), true, true);
		RunFrames(5);
		string book = Path.Combine(StorybookManager.GetStorybookFolder(books.CurrentStorybook.Name), "Storybook.xml");
		return () => Serialization.FromFile<Storybook>(book).StorybookEntryList.Where(page => page.Metadata.StorybookItem != eInteractionType.eNarrativeEvent).Select(page => page.Caption);
	}

	[Fact]
	public void BoulderKnocksEveryPinDownForAStrikeAndComesBackAsTheLavaBall()
	{
		DinoBehavior player = StartGame();
		GameObject lane = GameObject.Find("BowlingLane");
		BowlingCube[] pins = lane.GetComponentsInChildren<BowlingCube>();
		GameObject ball = GameObject.Find("BowlingBall");
		Vector3 ballStart = ball.transform.position;

		// Walked into the boulder, the player launches it down the lane: it counts, locks the controls and hides
		// the HUD; the lane's camera follows it, and each pin it meets falls into the water.
		Drive(player, GameObject.Find("RespawnPosition").transform.position, 45);
		Assert.Equal(1, Count("eBoulderBall"));
		Assert.True(ControlSystem.IsControlLocked);
		RunSeconds(3);
		Assert.True(GameObject.Find("RockCamera").camera.enabled);
		Assert.All(pins, pin => Assert.True(pin.KnockedDown));
		Assert.True(BowlingMessageHandler.Get.StrikeTweenRoot.activeSelf);
		Assert.Equal(TextManager.Get.RequestText("WORD_STRIKE"), BowlingMessageHandler.Get.Heading.text);

		// The boulder's splash resets the lane: the pins stand again, the player is back at the respawn point, and
		// the lava ball flies in with its camera, lands, fades and gives the boulder back, which counts the strike.
		RunSeconds(2);
		Assert.All(pins, pin => Assert.False(pin.KnockedDown));
		Assert.False(ball.activeSelf);
		Assert.Equal(ballStart, ball.transform.position);
		Assert.True(GameObject.Find("LavaBallCamera").activeSelf);
		Assert.Equal(0, Count("eStrike"));
		RunSeconds(8);
		Assert.True(ball.activeSelf);
		Assert.False(GameObject.Find("LavaBall").renderer.enabled);
		Assert.Equal(1, Count("eStrike"));
		Assert.False(ControlSystem.IsControlLocked);
		Assert.Equal(MenuManager.MenuType.ExplorationUI, MenuManager.Get.ActiveMenuType);
		Assert.False(BowlingMessageHandler.Get.StrikeTweenRoot.activeSelf);

		// A shot steered a little right fells only the first pins, and the lane keeps them down; a straight shot
		// fells the rest and the lane resets, but no single shot felled them all, so that is no strike.
		Drive(8, null, 20);
		Drive(45);
		RunSeconds(13);
		Assert.Contains(pins, pin => pin.KnockedDown);
		Assert.Contains(pins, pin => !pin.KnockedDown);
		Drive(45);
		RunSeconds(13);
		Assert.All(pins, pin => Assert.False(pin.KnockedDown));
		Assert.Equal(1, Count("eStrike"));
		Assert.Empty(Engine.Exceptions);
	}

	[Fact]
	public void ThirdBreakOfTheRivalsNestStartsTheChaseAndTheRivalCatchesTheStandingPlayer()
	{
		DinoBehavior player = StartGame();
		GameObject nest = GameObject.Find("RivalNest");
		GameObject avatar = GameObject.Find("Rival");
		DinoBehavior rival = GameObject.Find("BabyDromiceiomimus").GetComponent<DinoBehavior>();
		GameObject boost = GameObject.Find("RivalChase").GetComponentsInChildren<RaceWaypoint>(true)[0].gameObject;
		var photos = FirstPhoto();

		// Each break of the nest leaves an Aggro by it (the first photographed); two do not start the chase.
		for (int i = 1; i <= 2; i++)
		{
			Drive(player, nest.transform.position + new Vector3(0, 0, -4), 10);
			RunSeconds(4);
			Assert.Equal(i, nest.GetComponentsInChildren<Aggro>().Length);
		}
		Assert.Equal(new[] { "Knocked over a nest" }, photos());
		Assert.False(ChaseManager.Get().IsChaseActive());

		// The third does, once the rival's reaction has played: the course's RaceManager gives both racers a
		// driver and puts them on the start line, where the player takes the boost; the countdown follows.
		Drive(player, nest.transform.position + new Vector3(0, 0, -4), 10);
		RunSeconds(2.5f);
		Assert.True(ChaseManager.Get().IsChaseActive());
		Assert.False(avatar.activeSelf);
		Assert.False(GameObject.Find("Boneyard"));
		Assert.NotNull(player.GetComponent<DinoDriver>());
		Assert.NotNull(rival.GetComponent<DinoDriver>());
		Assert.Equal(1, Count("eChase"));
		Assert.False(boost.activeSelf);
		ControlSystem controls = player.GetNavigationHandler().GetControlSystem();
		Assert.True(controls.Boosting);
		Assert.Equal(eControlSystem_Preset.SmashCops, player.GetNavigationHandler().GetControlSystemPreset());

		// Two seconds on the boost has burnt out, and the player's top speed is back to its unboosted value.
		RunSeconds(2);
		Assert.False(controls.Boosting);
		Assert.Equal(controls.GetDryMaxSpeed(), controls.GetMaxSpeed());

		// At the go the rival runs at the player and, once it faces it, slaps it: it wins, and the result is shown until the
		// drivers are taken away, the rival goes home and the chase ends.
		UILabel result = GameObject.Find("RaceCountdown").GetComponent<UILabel>();
		for (int i = 0; i < 40 && result.text != "BabyDromiceiomimus is the Winner!!!"; i++)
		{
			RunSeconds(0.5f);
		}
		Assert.Equal("BabyDromiceiomimus is the Winner!!!", result.text);
		Assert.True(rival.IsAISucceed());
		Assert.Equal(0, Count("eWinChase"));
		RunSeconds(9);
		Assert.Null(player.GetComponent<DinoDriver>());
		Assert.Null(rival.GetComponent<DinoDriver>());
		Assert.False(ChaseManager.Get().IsChaseActive());
		Assert.True(avatar.activeSelf);
		Assert.True(GameObject.Find("Boneyard").activeSelf);
		Assert.Equal("", result.text);
		Assert.Equal(eControlSystem_Preset.TapHoldAndRun, player.GetNavigationHandler().GetControlSystemPreset());
		Assert.Empty(Engine.Exceptions);
	}

	[Fact]
	public void DinosaurBoardsAtAStationAndRidesToTheOtherAfterTheWarning()
	{
		DinoBehavior player = StartGame();
		BoatBehavior boat = GameObject.Find("boat_0").GetComponent<BoatBehavior>();
		BoatBehavior other = GameObject.Find("boat_1").GetComponent<BoatBehavior>();
		Transform line = GameObject.Find("BoatManager").transform;
		Vector3 first = line.GetChild(0).position;
		Vector3 second = line.GetChild(1).position;
		var photos = FirstPhoto();

		// Walked onto the first station, the dinosaur boards the boat there (counted and photographed) and the
		// boats warn.
		Drive(player, first - (second - first).normalized * 3, 30);
		Assert.True(boat.IsOccupied);
		Assert.Equal(boat.transform.position, player.transform.position);
		Assert.Equal(1, Count("eBoatRide"));
		RunFrames(3);
		Assert.Equal(new[] { "Went on a river ride" }, photos());
		Assert.True(BoatManager.Get.IsMindTheGap);
		Assert.True(ControlSystem.IsControlLocked);

		// After the warning both sail on along their path, the dinosaur with its boat over the river, and the camera
		// turns to the sight on the way.
		RunSeconds(3.5f);
		Assert.False(boat.IsBoatInStation);
		Assert.False(BoatManager.Get.IsMindTheGap);
		RunSeconds(9);
		Assert.Equal(boat.transform.position, player.transform.position);
		Assert.Equal(CameraMode.LookAtFromBoat, CameraManager.Get().GetCameraMode());
		// Riding over the river reaches it, as walking onto ground reaches terrain.
		Assert.Equal(1, AchievementManager.Get.mRiverAchievementEvents.Single(e => e.EventName == "RiverNorth").AchieveCount);

		// At the second station the dinosaur gets off and has its controls back; the boats have changed stations.
		RunSeconds(31);
		Assert.Equal((second, first), (boat.transform.position, other.transform.position));
		Assert.False(boat.IsOccupied);
		Assert.InRange(Vector3.Distance(player.transform.position, second), 0f, 1f);
		Assert.Equal(eControlSystem.eTankControl, player.GetNavigationHandler().GetCurrentControlSystem());
		Assert.False(ControlSystem.IsControlLocked);
		Assert.Equal(CameraManager.Get().DefaultCameraMode, CameraManager.Get().GetCameraMode());
		// On the bank beside the river it stands on the river chapter's terrain (looked for every three seconds).
		Drive(player, second + new Vector3(8, 0, -4), 10);
		RunSeconds(3);
		Assert.Equal(1, AchievementManager.Get.mTerrainAchievementEvents.Single(e => e.EventName == "Riverbank").AchieveCount);
		Assert.Empty(Engine.Exceptions);
	}

	[Fact]
	public void BonesHitInTheBoneyardPlayTheirLoopsAndParticlesUntilTheCameraLeaves()
	{
		DinoBehavior player = StartGame();
		BoneyardObject ribcage = GameObject.Find("Ribcage").GetComponent<BoneyardObject>();
		BoneyardObject log = GameObject.Find("Log").GetComponent<BoneyardObject>();
		PlaylistController ribcageLoops = PlaylistController.InstanceByName("PlaylistControllerMarimba");
		PlaylistController logLoops = PlaylistController.InstanceByName("PlaylistControllerLog");
		GameObject[] poses = GameObject.Find("BoneyardSkeleton").GetComponent<BoneyardAnimation>().anim;

		// With the camera in the boneyard the other music fades away.
		Drive(player, ribcage.transform.position + new Vector3(0, 0, -8), 1);
		Assert.True(TutorialUIManager.Get().EventTriggered(TutorialUIManager.Events.Boneyard));
		RunSeconds(4);
		Assert.False(PlaylistController.InstanceByName("PlaylistControllerExplore").IsPlaying);

		// The first bone hit starts every bone's loops together, silent but for its own, with its notes rising
		// and its animation playing; each hit is counted.
		Drive(player, ribcage.transform.position + new Vector3(0, 0, -3), 45);
		RunSeconds(1);
		Assert.Equal((1f, "RibcageLoop2"), (ribcage.TriggerCounter, ribcageLoops.CurrentClipName));
		Assert.Equal(("LogLoop2", 1f, 0f), (logLoops.CurrentClipName, ribcageLoops.PlaylistVolume, logLoops.PlaylistVolume));
		Assert.Equal(new[] { true, true, false, false, false, false }, ribcage.MusicParticles.Select(p => p.emit));
		Assert.True(ribcage.AnimationHandler.Animations[0].isPlaying);
		Assert.Equal(1, Count("eBoneYard"));

		// A second hit moves it on to its next loop and notes; the log's first hit brings in its loop and the
		// skeleton's next pose.
		Drive(player, ribcage.transform.position + new Vector3(0, 0, -3), 45);
		RunSeconds(1);
		Assert.Equal((2f, "RibcageLoop3"), (ribcage.TriggerCounter, ribcageLoops.CurrentClipName));
		Assert.Equal(new[] { false, false, true, true, false, false }, ribcage.MusicParticles.Select(p => p.emit));
		Drive(player, log.transform.position + new Vector3(0, 0, -3), 45);
		RunSeconds(1);
		Assert.Equal((1f, 1f), (log.TriggerCounter, logLoops.PlaylistVolume));
		Assert.Equal(poses[1].transform.position, GameObject.Find("BoneyardSkeleton").transform.position);
		Assert.Equal(3, Count("eBoneYard"));

		// When the camera leaves, the bones are reset, their loops fade out and stop, and the explore music fades in.
		Drive(player, ribcage.transform.position + new Vector3(0, 0, -40), 1);
		Assert.Equal((0f, 0f), (ribcage.TriggerCounter, log.TriggerCounter));
		Assert.False(ribcage.AnimationHandler.Animations[0].isPlaying && ribcage.AnimationHandler.Animations[0]["RibcageSway"].wrapMode == WrapMode.Loop);
		RunSeconds(8);
		Assert.False(ribcageLoops.IsPlaying);
		Assert.InRange(PlaylistController.InstanceByName("PlaylistControllerExplore").PlaylistVolume, 0.01f, 0.8f);
		Assert.Empty(Engine.Exceptions);
	}

	[Fact]
	public void MusicTeachersSequencesRepeatedWinTheStagesAndAWrongOneIsPlayedAgain()
	{
		DinoBehavior player = StartGame();
		MusicTeacher teacher = MusicTeacher.Get();
		GameObject bugCam = teacher.transform.FindChild("BugCam").gameObject;
		// The player walks into the bone of each note in turn.
		void Play(string notes)
		{
			foreach (char note in notes)
			{
				Drive(player, GameObject.Find("Note" + note + "Bone").transform.position + new Vector3(0, 0, -3), 45);
				RunSeconds(1);
			}
			RunSeconds(2);
		}
		// Waits out the teacher's sequence, shown through its camera.
		string Listen(int stage)
		{
			RunSeconds(2.5f);
			Assert.True(bugCam.activeSelf);
			for (int i = 0; i < 20 && bugCam.activeSelf; i++)
			{
				RunSeconds(0.5f);
			}
			Assert.Equal(stage + 2, teacher.TeacherCombo.Length);
			return teacher.TeacherCombo;
		}

		// The camera entering the music teacher's boneyard starts the game at stage 1.
		Drive(player, GameObject.Find("NoteEBone").transform.position + new Vector3(0, 0, -8), 1);
		Assert.Equal(1f, teacher.Stage);
		string sequence = Listen(1);

		// A wrong answer shows the lose text and the same sequence again.
		Play(sequence.Substring(1) + (sequence[0] == 'C' ? "E" : "C"));
		Assert.True(teacher.LoseText.activeSelf);
		Assert.Equal(sequence, Listen(1));

		// Repeated, each sequence wins its stage and the next, longer, follows; the third wins the game.
		for (int stage = 1; stage <= 3; stage++)
		{
			Play(sequence);
			Assert.Equal(stage + 1f, teacher.Stage);
			Assert.Equal(stage < 3, teacher.WinText.activeSelf);
			Assert.Equal(stage == 3, teacher.WinGameText.activeSelf);
			if (stage < 3)
			{
				sequence = Listen(stage + 1);
			}
		}
		Assert.Empty(Engine.Exceptions);
	}

	[Fact]
	public void ScaryCaveVolcanoAndLavaSlideEachGiveTheirAchievementAndPhoto()
	{
		DinoBehavior player = StartGame();
		float dayFog = RenderSettings.fogEndDistance;
		var photos = FirstPhoto();

		// Walked into the scary cave's mouth, the player sees its cutscene (photographed) with its own kind's model in the cave,
		// locked, without the main camera; the fog thickens. Then it is back outside, free, and the cave counts.
		GameObject cave = GameObject.Find("ScaryCave");
		Drive(player, cave.transform.position + new Vector3(0, -1, -3), 30);
		RunSeconds(1);
		Assert.True(ControlSystem.IsControlLocked);
		Assert.False(CameraManager.MainCamera.enabled);
		Assert.True(GameObject.Find("Cave" + player.DinosaurType).activeSelf);
		Assert.Single(cave.GetComponentsInChildren<DinoID>());
		Assert.True(RenderSettings.fogEndDistance < dayFog);
		Assert.Equal(0, Count("eScaryCave"));
		RunSeconds(6);
		Assert.Equal(1, Count("eScaryCave"));
		Assert.Equal(GameObject.Find("CaveRespawn").transform.position, player.transform.position);
		Assert.False(ControlSystem.IsControlLocked);
		Assert.True(CameraManager.MainCamera.enabled);

		// Pushed (photographed) into the crater (photographed), the volcano's boulder fires the lava ball from the catapult, watched through
		// the volcano's camera; then the player is put back by the volcano and the look counts.
		GameObject boulder = GameObject.Find("VolcanoBoulder");
		Vector3 boulderStart = boulder.transform.position;
		Drive(player, boulderStart + new Vector3(0, -1, -3), 45);
		RunSeconds(4);
		Assert.True(GameObject.Find("LavaBall").activeSelf);
		Assert.True(GameObject.Find("VolcanoCamera").camera.enabled);
		Assert.False(CameraManager.MainCamera.enabled);
		Assert.Equal(0, Count("eVolcanoLook"));
		RunSeconds(4);
		Assert.Equal(1, Count("eVolcanoLook"));
		Assert.Equal(GameObject.Find("VolcanoSpawn").transform.position, player.transform.position);
		Assert.Equal(boulderStart, boulder.transform.position);
		Assert.True(CameraManager.MainCamera.enabled);

		// The lava slide's top sends the player down it (photographed), watched by its camera, to its foot; the slide counts.
		GameObject slide = GameObject.Find("LavaSlide");
		Drive(player, slide.transform.position + new Vector3(0, -1, -3), 45);
		Assert.True(player.IsSlide());
		Assert.True(GameObject.Find("SlideCamera").activeSelf);
		Assert.Equal(1, Count("eLavaSlide"));
		RunSeconds(4);
		Assert.Equal(new[] { "Went to the scary cave", "Caused an eruption/fired boulder", "Caused an eruption/fired boulder", "Slide down the lava slide" }, photos());
		Assert.False(player.IsSlide());
		Assert.Equal(GameObject.Find("SlideEnd").transform.position, player.transform.position);
		Assert.Equal(MenuManager.MenuType.ExplorationUI, MenuManager.Get.ActiveMenuType);
		Assert.Empty(Engine.Exceptions);
	}

	[Fact]
	public void BeesOutOfTheBrokenHiveMakeTheDinosaurTurnAndFlee()
	{
		DinoBehavior player = StartGame();
		GameObject hive = GameObject.Find("Beehive");

		// Broken by the player (photographed), the hive lets the swarm out, which counts itself as it starts.
		var photos = FirstPhoto();
		Drive(player, hive.transform.position + new Vector3(0, 0, -4), 10);
		for (int i = 0; i < 90 && Object.FindObjectsOfType<BeeBehavior>().Length == 0; i++)
		{
			Engine.RunFrame();
		}
		RunFrames(5);
		Assert.Single(Object.FindObjectsOfType<BeeBehavior>());
		Assert.Equal(1, Count("eBeeSwarm"));

		// The player turns about and runs off, and the swarm is photographed.
		RunSeconds(1);
		Assert.Equal(eControlSystem.eFlee, player.GetNavigationHandler().GetCurrentControlSystem());
		Assert.Equal(CameraMode.FreeSteadyCamera, CameraManager.Get().GetCameraMode());
		Vector3 fled = player.transform.position;
		float farthest = 0;
		for (int i = 0; i < 16; i++)
		{
			RunSeconds(0.5f);
			farthest = Mathf.Max(farthest, Vector3.Distance(player.transform.position, fled));
		}
		Assert.InRange(farthest, 3f, 100f);
		Assert.Equal(new[] { "Broke open a beehive", "Was chased by bees!" }, photos());

		// The swarm lives ten seconds; the flight ends and the player has its controls back.
		RunSeconds(3);
		Assert.Empty(Object.FindObjectsOfType<BeeBehavior>());
		Assert.Equal(eControlSystem.eTankControl, player.GetNavigationHandler().GetCurrentControlSystem());
		Assert.Equal(CameraManager.Get().DefaultCameraMode, CameraManager.Get().GetCameraMode());
		Assert.Empty(Engine.Exceptions);
	}
}
