using System;
using System.Diagnostics;
using System.IO;
using System.Linq;
using System.Threading;
using UnityEngine;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

/// <summary>
/// Each test starts from an empty scene, at time zero, with an empty persistent data folder. The folder is the
/// same for the whole run, since the game keeps some paths in static fields (Purchases.PATH_AND_FILE_NAME).
/// </summary>
public abstract class EngineTest : IDisposable
{
	static readonly string sDataPath = Path.Combine(Path.GetTempPath(), "game-tests-" + Guid.NewGuid().ToString("N"));
	protected readonly string mDataPath = sDataPath;

	protected EngineTest()
	{
		Engine.Reset();
		if (Directory.Exists(mDataPath))
		{
			Directory.Delete(mDataPath, true);
		}
		Engine.PersistentDataPath = mDataPath;
		Engine.IsDebugBuild = false;
		Engine.Platform = RuntimePlatform.LinuxPlayer;
		Input.touches = new Touch[0];
	}

	// Boots through the start: the boot scene, then frames until the front end's level has loaded, and one more.
	protected static void Boot()
	{
		BootScene.Create();
		for (int i = 0; i < 300 && Application.loadedLevelName != "DinoFrontEnd"; i++)
		{
			Engine.RunFrame();
		}
		Assert.Equal("DinoFrontEnd", Application.loadedLevelName);
		Engine.RunFrame();
	}

	// The way into the game level as a player takes it (LoadGame), then the intro cutscene and the camera's glide
	// down behind the player, which unlock input, until the game brings in the HUD with Darwin's button.
	protected static DinoBehavior StartGame(PlayerManager.DinosaurType dinosaur = PlayerManager.DinosaurType.Cerasinops)
	{
		LoadGame(dinosaur);
		for (int i = 0; i < 900 && (InputManager.Get().IsInputLocked || !MenuManager.Get.ExplorationUI.BrimeNixDarwinButton.activeInHierarchy); i++)
		{
			Engine.RunFrame();
		}
		Assert.False(InputManager.Get().IsInputLocked);
		Assert.True(MenuManager.Get.ExplorationUI.BrimeNixDarwinButton.activeInHierarchy);
		return PlayerManager.Get().PlayerBehavior;
	}

	// Boots (unless the front end is up), makes a profile in the parents' corner with Cerasinops and the dinosaur
	// hatched (as the hatching saves them), picks that dinosaur on dinosaur select and plays, and runs frames until the
	// level has loaded and OnGameSceneLoaded has set it up.
	protected static void LoadGame(PlayerManager.DinosaurType dinosaur)
	{
		if (Application.loadedLevelName != "DinoFrontEnd")
		{
			Boot();
		}
		UserProfile profile = ProfileTests.AddProfile("Mia", "6");
		ProfileTests.Hatch(profile, PlayerManager.DinosaurType.Cerasinops);
		ProfileTests.Hatch(profile, dinosaur);
		Click(Menus + "TitleScreen/Play");
		DinoSelectScreenMenuHandler select = MenuManager.Get.GetComponentInChildren<DinoSelectScreenMenuHandler>();
		select.CenterHandler.CenterOn(select.DraggableDinos.First(card => card.TypeOfDinosaur == dinosaur).transform);
		Click(Menus + "DinoSelect/Play");
		for (int i = 0; i < 60 && (PlayerManager.Get() == null || CameraManager.Get().GetCameraMode() != CameraMode.ReverseDirectSteadyCameraParameters_3); i++)
		{
			Engine.RunFrame();
		}
		Assert.Equal("DinoGame", Application.loadedLevelName);
	}

	// Runs frames until the condition holds, for what finishes on other threads (ping, web requests), for at most the
	// given real time.
	protected static void RunUntil(Func<bool> done, double seconds)
	{
		Stopwatch watch = Stopwatch.StartNew();
		while (!done() && watch.Elapsed.TotalSeconds < seconds)
		{
			Engine.RunFrame();
			Thread.Sleep(5);
		}
	}

	// The internet monitor pings (Engine.PingAddress, 127.0.0.1 by default) and finds the network up.
	protected static void WaitForInternet()
	{
		RunUntil(() => InternetMonitor.Get.InternetStatus == eInternetStatus.INTERNET_UP, 10);
		Assert.Equal(eInternetStatus.INTERNET_UP, InternetMonitor.Get.InternetStatus);
	}

	// One finger on the screen at a pixel, in the given phase, for the next frame; lifted, it leaves the screen.
	protected static void Finger(Vector2 position, TouchPhase phase)
	{
		Input.touches = new[] { new Touch { fingerId = 0, position = position, phase = phase, tapCount = 1 } };
		Engine.RunFrame();
		if (phase == TouchPhase.Ended)
		{
			Input.touches = new Touch[0];
		}
	}

	// A finger put on the pad's icon, slid up (and by the pixels right, to turn) and held for the frames or until the
	// condition holds, then lifted.
	protected static void Drive(int frames, Func<bool> until = null, float right = 0)
	{
		Vector2 pad = CameraManager.Get().UICamera.WorldToScreenPoint(GameObject.Find("ControlIcon").transform.position);
		Finger(pad, TouchPhase.Began);
		for (int i = 0; i < frames && (until == null || !until()); i++)
		{
			Finger(pad + new Vector2(right, 100), TouchPhase.Moved);
		}
		Finger(pad + new Vector2(right, 100), TouchPhase.Ended);
	}

	// The player put at a place facing north (and given the half second the game takes to look for what is near),
	// then driven with the pad for the frames or until the condition holds.
	protected static void Drive(DinoBehavior player, Vector3 from, int frames, Func<bool> until = null)
	{
		player.WarpNavMeshAgentPosition(from);
		player.SetRotation(Quaternion.identity);
		RunSeconds(0.5f);
		Drive(frames, until);
	}

	// Where the front end's controls stand: under its menus and its popups.
	protected const string Menus = "UI Root (2D)/Menus/";
	protected const string Corner = Menus + "AdultSettings/";
	protected const string CreateAccount = "UI Root (2D)/PopUps/UserProfilePopUp/CreateAccount/";

	// A click: the OnClick message NGUI sends to the object under the finger, here the start's object at the path.
	protected static void Click(string path)
	{
		GameObject button = GameObject.Find(path);
		Assert.True(button != null, path + " is not on screen");
		button.SendMessage("OnClick");
	}

	protected static void RunFrames(int count)
	{
		for (int i = 0; i < count; i++)
		{
			Engine.RunFrame();
		}
	}

	protected static void RunSeconds(float seconds)
	{
		RunFrames((int)Math.Ceiling(seconds / Engine.FrameTime));
	}

	// Runs frames until the condition holds, for at most the given time of play.
	protected static void RunFramesUntil(Func<bool> done, float seconds)
	{
		for (int i = 0; i < seconds / Engine.FrameTime && !done(); i++)
		{
			Engine.RunFrame();
		}
	}

	public virtual void Dispose()
	{
		Engine.Reset();
		if (Directory.Exists(mDataPath))
		{
			Directory.Delete(mDataPath, true);
		}
	}
}
