using System.IO;
using UnityEngine;
using Xunit;

public class CutsceneTests : EngineTest
{
	static void Tap(Vector2 position)
	{
		Finger(position, TouchPhase.Began);
		Finger(position, TouchPhase.Ended);
		RunSeconds(1);
	}

	// The Zupaysaurus, driven up to the Apatosaurus' egg, reaches it: the hatching cutscene's camera stops on the egg
	// for taps, three taps on the shell break it, and the hatchling is named, hatched in the profile and saved.
	[Fact]
	public void ReachingAnotherKindsEggHatchesItWithThreeTapsAndTheHatchlingIsNamedAndSaved()
	{
		DinoBehavior player = StartGame(PlayerManager.DinosaurType.Zupaysaurus);
		DinoBehavior hatchling = PlayerManager.Get().GetDinoByType(PlayerManager.DinosaurType.Apatosaurus);
		Assert.False(hatchling.gameObject.activeSelf);
		GameObject shell = GameObject.Find("ApatosaurusEggProp");
		Assert.Null(GameObject.Find("ZupaysaurusEggProp"));
		player.WarpNavMeshAgentPosition(GameLevel.EggOf(PlayerManager.DinosaurType.Apatosaurus) - new Vector3(0, 0, 6));
		player.SetRotation(Quaternion.identity);
		RunSeconds(0.5f);
		Vector2 pad = CameraManager.Get().UICamera.WorldToScreenPoint(GameObject.Find("ControlIcon").transform.position);
		Finger(pad, TouchPhase.Began);
		for (int i = 0; i < 300 && CutsceneManager.Get.GetCurrentlyPlayingCutscene() == null; i++)
		{
			Finger(pad + new Vector2(0, 100), TouchPhase.Moved);
		}
		Finger(pad + new Vector2(0, 100), TouchPhase.Ended);
		HatchingCutsceneHandler hatching = HatchingCutsceneHandler.Get();
		Assert.Same(hatching, CutsceneManager.Get.GetCurrentlyPlayingCutscene());
		Assert.Equal(MenuManager.MenuType.Cutscene, MenuManager.Get.ActiveMenuType);
		Assert.Null(GameObject.Find("TapToHatch"));

		// The camera stops on the egg and asks for taps; a tap beside the shell does not count.
		RunSeconds(1.5f);
		Assert.NotNull(GameObject.Find("TapToHatch"));
		// Waiting, it keeps the screen when the day would bring in its HUD (25 seconds in).
		RunSeconds(15);
		Assert.Equal(MenuManager.MenuType.Cutscene, MenuManager.Get.ActiveMenuType);
		Vector2 onShell = hatching.GetCutsceneCamera().WorldToScreenPoint(shell.transform.position);
		Tap(onShell + new Vector2(0, 150));
		Assert.Equal(0, shell.GetComponent<HatchableEgg>().GetTapCount());
		Tap(onShell);
		Assert.Null(GameObject.Find("TapToHatch"));
		Tap(onShell);
		Assert.True(shell.activeSelf);
		Tap(onShell);
		Assert.False(shell.activeSelf);
		Assert.NotNull(GameObject.Find("ApatosaurusBreakingEgg"));
		Assert.Equal("Music_Hatch", PlaylistController.InstanceByName("PlaylistControllerCutscenes").CurrentClipName);

		// The camera plays on to the naming popup; the name and gender given are the hatchling's, saved with it hatched.
		DinoNamePopUphandler naming = CutsceneMenu.Get.DinoNamingPopup;
		Assert.False(naming.gameObject.activeInHierarchy);
		RunSeconds(3);
		Assert.True(naming.gameObject.activeInHierarchy);
		// An empty name cannot be played; the name typed can.
		naming.NameInput.value = "";
		Assert.False(naming.PlayButton.isEnabled);
		naming.NameInput.value = "Patty";
		Click("CutsceneMenu/DinoNamePopUp/Male");
		Click("CutsceneMenu/DinoNamePopUp/Play");
		Assert.False(naming.gameObject.activeInHierarchy);
		DinoData data = UserProfileManager.Get.FetchActiveUsersDinos().Find(d => d.mDinoType == PlayerManager.DinosaurType.Apatosaurus);
		Assert.True(data.mHatched);
		Assert.Equal("Patty", data.mDinoName);
		Assert.Contains("<mDinoName>Patty</mDinoName>", File.ReadAllText(Path.Combine(mDataPath, "UserProfiles.xml")));
		Assert.True(hatchling.gameObject.activeSelf);
		Assert.Equal(("Patty", eDinoGender.Male), (hatchling.DinoName, hatchling.DinoGender));
		Assert.Equal(hatching.GetHatchingCutsceneElement(PlayerManager.DinosaurType.Apatosaurus, HatchCutsceneElement.eSpawnPoint).transform.position, hatchling.transform.position);
		Assert.Null(CutsceneManager.Get.GetCurrentlyPlayingCutscene());
		Assert.Equal(1, AchievementManager.Get.mInteractionAssetAchievementEvents.Find(e => e.EventName == "eHatch").AchieveCount);
		Assert.Empty(Engine.Exceptions);
	}

	// A release start: the level's load plays the intro with its camera, items and music while the main camera is off
	// and control locked; the end of its camera's clip finishes it, and the camera glides down behind the player,
	// which begins play.
	[Fact]
	public void GameStartPlaysTheIntroThenGlidesTheCameraDownBehindThePlayer()
	{
		LoadGame(PlayerManager.DinosaurType.Cerasinops);
		Assert.False(Debug.isDebugBuild);
		CutsceneHandler intro = CutsceneManager.Get.GetCurrentlyPlayingCutscene();
		Assert.Equal(CutsceneHandler.CutsceneType.Intro, intro.CurrentCutsceneType);
		Assert.True(GameObject.Find("IntroTakeCamera").animation.isPlaying);
		Assert.True(GameObject.Find("IntroBook").animation.isPlaying);
		Assert.Equal("Music_Intro", PlaylistController.InstanceByName("PlaylistControllerCutscenes").CurrentClipName);
		Assert.False(CameraManager.MainCamera.enabled);
		Assert.True(ControlSystem.IsControlLocked);
		Assert.True(InputManager.Get().IsInputLocked);

		RunSeconds(1.1f);
		Assert.Null(CutsceneManager.Get.GetCurrentlyPlayingCutscene());
		Assert.Null(GameObject.Find("IntroTakeCamera"));
		Assert.Null(GameObject.Find("IntroBook"));
		Assert.True(CameraManager.MainCamera.enabled);
		Assert.Equal(CameraMode.CutScene, CameraManager.Get().GetCameraMode());

		RunSeconds(2);
		Transform player = PlayerManager.Player.transform;
		float far = Vector3.Distance(CameraManager.MainCamera.transform.position, player.position);
		Assert.True(InputManager.Get().IsInputLocked);
		RunSeconds(7);
		Assert.InRange(Vector3.Distance(CameraManager.MainCamera.transform.position, player.position), 0f, far / 2);
		Assert.Equal(CameraMode.ReverseDirectSteadyCameraParameters_3, CameraManager.Get().GetCameraMode());
		Assert.False(InputManager.Get().IsInputLocked);
		Assert.False(ControlSystem.IsControlLocked);
		Assert.Empty(Engine.Exceptions);
	}
}
