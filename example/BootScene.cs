// The engine's part of the start: the boot scene's objects, made with the game's own classes in the layout
// its code looks for (SceneManager broadcasts only to its own hierarchy), and what each level it loads holds.
using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using System.Runtime.InteropServices;
using UnityEngine;

public static class BootScene
{
	public static SceneManager Create()
	{
		Engine.Levels["CalletorLogo_Intro"] = IntroLevel.Create;
		Engine.Levels["DinoFrontEnd"] = FrontEndLevel.Create;
		Engine.Levels["DinoGame"] = GameLevel.Create;

		GameObject camera = new GameObject("Main Camera");
		camera.tag = "MainCamera";
		camera.AddComponent<Camera>();
		camera.AddComponent<AudioListener>();
		// The storybook switches it off while the book is open (StorybookPages.cs:355) and on again as it closes; with
		// a body, the game's trigger zones find it by its box (tag MainCamera).
		camera.AddComponent<BoxCollider>();
		camera.AddComponent<Rigidbody>().isKinematic = true;
		// NGUI's event camera for the world: it takes events (a dragged berry's drop) for the dinosaurs only.
		camera.AddComponent<UICamera>().eventReceiverMask = 1 << LayerMask.NameToLayer("BabyDinosaur");

		// Built inactive and then switched on, so every Awake runs before any Start, as a scene load does.
		GameObject managers = new GameObject("Managers");
		managers.SetActive(false);
		managers.AddComponent<GameManager>();
		managers.AddComponent<CalletorUtils>();
		managers.AddComponent<CalletorClient>();
		managers.AddComponent<AnalyticsManager>();
		managers.AddComponent<InternetMonitor>();
		managers.AddComponent<PurchaseManager>();
		managers.AddComponent<ApplicationIapManager>();
		managers.AddComponent<NavigationManager>();
		managers.AddComponent<UserProfileManager>();
		managers.AddComponent<BRIMENIXClient>();
		managers.AddComponent<AchievementManager>();
		managers.AddComponent<RedemptionCodesManager>();
		managers.AddComponent<EmailManager>();
		managers.AddComponent<TutorialUIManager>();
		GameObject music = new GameObject("MusicManager");
		music.transform.parent = managers.transform;
		// No second sting within a sting's 45 seconds, while the explore music it silenced is still to come back.
		music.AddComponent<MusicManager>().CoolDownSeconds = 45;
		// The ambient sounds stay for the whole run, as MusicManager silences them on the way back to the menu: they
		// sleep until the intro cutscene's end switches them on (AmbientSoundHandler.EnableAmbientSounds).
		GameObject ambient = Layout.AddChild(music, "AmbientSounds");
		ambient.AddComponent<AmbientSoundHandler>();
		foreach (string sound in new[] { "Birds", "Wind" })
		{
			GameObject source = Layout.AddChild(ambient, sound);
			source.SetActive(false);
			source.AddComponent<AudioSource>().clip = new AudioClip { name = sound, length = 20 };
			source.AddComponent<AmbientSound>();
		}
		GameObject masterAudio = Layout.AddChild(managers, "MasterAudio");
		// Each playlist with its clips (those the game names, and blank others).
		foreach (string playlist in new[] { "Boat:1", "Cave:1", "Cutscenes:TRexSting", "Danger:2", "Explore:3", "Race:1", "RaceLose:Race_Lose", "RaceWin:Race_Win", "Sting:5" })
		{
			string[] parts = playlist.Split(':');
			PlaylistController controller = Layout.AddChild(masterAudio, "PlaylistController" + parts[0]).AddComponent<PlaylistController>();
			int count;
			controller.Songs = int.TryParse(parts[1], out count) ? Enumerable.Range(1, count).Select(i => "Music_" + parts[0] + (parts[0] == "Sting" ? "" : "0") + i).ToList() : new List<string> { "Music_" + parts[1] };
		}
		GameObject loading = new GameObject("LoadingScreen");
		loading.transform.parent = managers.transform;
		loading.AddComponent<LoadingScreen>();

		// Before SceneManager, so that its Start (which hides the box) runs before SceneManager's Start can show a message.
		// A tap on the box (its collider, while it blocks) or on its OK button dismisses it where the message allows.
		GameObject box = Layout.AddChild(managers, "MessageBox");
		MessageBox messageBox = box.AddComponent<MessageBox>();
		messageBox.BackGroundCollider = box.AddComponent<BoxCollider>();
		EventDelegate.Add(box.AddComponent<UIButton>().onClick, messageBox.OnClickBackground);
		messageBox.OkButton = Layout.OnClick(Layout.AddChild(box, "OkButton"), messageBox.OnClickOk).gameObject;
		messageBox.MessageTextLabel = Layout.AddChild(box, "Label").AddComponent<UILabel>();
		messageBox.BackgroundImage = Layout.AddChild(box, "Background");
		messageBox.BackgroundImage.AddComponent<UISprite>();
		messageBox.BackgroundImageWithOk = Layout.AddChild(box, "BackgroundWithOk");
		messageBox.BackgroundImageWithOk.AddComponent<UISprite>();
		messageBox.ForgroundSprite = Layout.AddChild(box, "Foreground").AddComponent<UISprite>();

		GameObject root = new GameObject("K_SceneManager");
		root.transform.parent = managers.transform;
		SceneManager sceneManager = root.AddComponent<SceneManager>();
		Layout.AddChild(root, "BRIMENIXInteractionManager").AddComponent<BRIMENIXInteractionManager>();
		StorybookManager storybook = Layout.AddChild(root, "StorybookManager").AddComponent<StorybookManager>();
		// The camera the storybook's photos are taken with, kept inactive until a photo is taken.
		GameObject photos = Layout.AddChild(storybook.gameObject, "StorybookCamera");
		photos.SetActive(false);
		storybook.StorybookCamera = photos.AddComponent<Camera>();
		photos.AddComponent<Vignetting>();
		photos.AddComponent<StorybookCamera>();
		Layout.AddChild(root, "ChapterManager").AddComponent<ChapterManager>();
		NightTimeController night = Layout.AddChild(root, "NightTimeController").AddComponent<NightTimeController>();
		night.RenderValuePresetList.Add(new RenderValues { PresetName = DayNightPreset.To_Day, FogStart = 60, FogEnd = 300, DrawDistance = 500 });
		night.RenderValuePresetList.Add(new RenderValues { PresetName = DayNightPreset.To_Night, FogStart = 20, FogEnd = 120, DrawDistance = 200 });
		night.RenderValuePresetList.Add(new RenderValues { PresetName = DayNightPreset.To_Cave, FogStart = 5, FogEnd = 40, DrawDistance = 60 });
		night.RenderValuePresetList.Add(new RenderValues { PresetName = DayNightPreset.To_SleepCutscene, FogStart = 10, FogEnd = 80, DrawDistance = 100 });
		// The nests' map markers, which PlayerManager finds under the controller to mark the player's own.
		for (PlayerManager.DinosaurType type = PlayerManager.DinosaurType.Cerasinops; type <= PlayerManager.DinosaurType.TRex; type++)
		{
			GameObject nest = Layout.AddChild(night.gameObject, "Nest" + type);
			nest.AddComponent<DinoID>().DinosaurType = type;
			nest.AddComponent<NJGMapItem>();
		}

		// After SceneManager, so that its Start has copied the voice files when AcapelaAndroid's Start loads them.
		GameObject speech = Layout.AddChild(managers, "AcapelaAndroid");
		speech.AddComponent<AudioSource>();
		PinSoundBuffer(speech.AddComponent<AcapelaAndroid>());

		managers.SetActive(true);
		return sceneManager;
	}

	// The engine's heap never moves objects, and AcapelaAndroid hands its sound buffer to the native library once:
	// .NET's collector may move it, so it is pinned for the life of the program.
	public static void PinSoundBuffer(AcapelaAndroid speech)
	{
		object buffer = typeof(AcapelaAndroid).GetField("MIDDLE_BUFFER", BindingFlags.NonPublic | BindingFlags.Instance).GetValue(speech);
		GCHandle.Alloc(buffer, GCHandleType.Pinned);
	}
}
