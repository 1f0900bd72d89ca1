using System.IO;
using UnityEngine;
using Xunit;

public class CutsceneTests : EngineTest
{
	// One finger on the screen at a pixel, in the given phase, for the next frame; lifted, it leaves the screen.
	static void Finger(Vector2 position, TouchPhase phase)
	{
		Input.touches = new[] { new Touch { fingerId = 0, position = position, phase = phase, tapCount = 1 } };
		Engine.RunFrame();
		if (phase == TouchPhase.Ended)
		{
			Input.touches = new Touch[0];
		}
	}

	static void Tap(Vector2 position)
	{
		Finger(position, TouchPhase.Began);
		Finger(position, TouchPhase.Ended);
		RunSeconds(1);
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
