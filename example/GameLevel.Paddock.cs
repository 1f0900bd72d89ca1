// The game level's paddock, Berry Blaster, eggs and cutscenes, where their code looks for them: the HUD's paddock
// buttons, the petting hints and the gesture recognizer's object; the paint panel with its spray guns, decal editor
// and a berry to drop; the dinosaurs' petting sparkles and their body's decal and paint materials; the paddock camera
// on the paddock's dinosaur; an egg of each kind with its hatching set and the naming popup; the intro cutscene and
// the camera glide after it. Art is blank placeholders.
using UnityEngine;

public static partial class GameLevel
{
	static partial void AddSetPieces(GameObject world, GameObject ui)
	{
		Transform menus = ui.transform.FindChild("Menus");
		PettingGuestureAnimationsHandler hints = AddPaddockMode(world, ui, menus);
		AddPaintPanel(ui, hints);
		foreach (PlayerManager.DinosaurType type in Dinosaurs)
		{
			GameObject egg = Box(world, type + "Egg", EggOf(type) + Vector3.up, new Vector3(2, 2, 2));
			egg.collider.isTrigger = true;
			egg.AddComponent<DinoID>().DinosaurType = type;
			egg.AddComponent<EggCutsceneTrigger>();
		}
		CutsceneMenu cutscenes = menus.FindChild("CutsceneMenu").GetComponent<CutsceneMenu>();
		cutscenes.DinoNamingPopup = FrontEndLevel.AddNamingPopUp(cutscenes.gameObject, 2);
		Add<ProfanityFilter>(ui, "ProfanityFilter");
	}

	// Where a kind's egg lies: in a row of its own, south-west of the start positions.
	public static Vector3 EggOf(PlayerManager.DinosaurType type)
	{
		return new Vector3(-60 + 4 * (int)type, 0, -40);
	}

	// The HUD's ways into the paddock (petting and painting) and back; the petting hints; the object the
	// point-cloud recognizer sends its gestures to; what each dinosaur needs for petting and painting; the paddock
	// manager with the paddock's own dinosaur, which the paddock camera looks at, and the paddock's buttons that ask
	// that dinosaur to eat, drink and sleep.
	static PettingGuestureAnimationsHandler AddPaddockMode(GameObject world, GameObject ui, Transform menus)
	{
		GameObject hud = menus.FindChild("ExplorationUI").gameObject;
		Layout.Control<SceneChangeButton>(hud, "CuddleCornerButton").NextScene = SceneChangeButton.SceneName.PaddockNurture;
		Layout.Control<SceneChangeButton>(hud, "BerryBlasterButton").NextScene = SceneChangeButton.SceneName.PaddockPaint;
		GameObject paddockUI = menus.FindChild("PaddockUI").gameObject;
		Layout.Control<SceneChangeButton>(paddockUI, "BackButton").NextScene = SceneChangeButton.SceneName.test_08;
		GameObject hintRoot = Layout.AddChild(paddockUI, "GestureHints");
		PettingGuestureAnimationsHandler hints = hintRoot.AddComponent<PettingGuestureAnimationsHandler>();
		hints.GuesturesAnimatior = Add<Animator>(hintRoot, "HintAnimation");
		hints.GuesturesAnimatior.runtimeAnimatorController = new RuntimeAnimatorController { states = { "Base Layer.BlendTreeState" } };
		hints.AnimationNameLabel = Add<UILabel>(hintRoot, "HintName");
		Add<DinoGestureManager>(ui, "PointCloudGestures");

		foreach (PlayerManager.DinosaurType type in Dinosaurs)
		{
			GameObject dino = world.transform.FindChild(type.ToString()).gameObject;
			dino.layer = Layer("BabyDinosaur");
			GameObject sparkles = Layout.AddChild(dino, "PettingSparkles");
			Add<ParticleEmitter>(sparkles, "Particles").emit = false;
			dino.AddComponent<DinoPettingHandler>().mSparklesObject = sparkles;
			// The body's first material takes the decal; the second is its colour, which paint tints.
			dino.transform.FindChild(type.ToString().ToLower() + "_body").GetComponent<SkinnedMeshRenderer>().materials =
				new[] { new Material(Shader.Find("Decal")), new Material(Shader.Find("Bumped Diffuse")) };
			dino.AddComponent<DinoDecalHandler>();
		}

		Transform pet = world.transform.FindChild("PaddockCerasinops");
		PaddockManager paddock = Add<PaddockManager>(world, "PaddockManager");
		paddock.mCurrentBehavior = pet.GetComponent<DinoPaddockBehavior>();
		Layout.OnClick(Layout.AddChild(paddockUI, "Eat"), paddock.OnEat);
		Layout.OnClick(Layout.AddChild(paddockUI, "Drink"), paddock.OnDrink);
		Layout.OnClick(Layout.AddChild(paddockUI, "Sleep"), paddock.OnSleep);
		Transform camera = ui.transform.FindChild("PaddockCamera");
		camera.position = pet.position + new Vector3(0, 1.5f, -5);
		camera.LookAt(pet.position);
		return hints;
	}

	// The Berry Blaster: a panel beside the menus (it shows and hides itself with paint mode) with a spray gun for
	// each berry colour, the decal editor (decals from Resources' Decals/Textures, a size slider, colour swatches and a
	// reset button), a berry to drop on the dinosaur and a button that washes the paint off. The guns, decals,
	// swatches and resets take clicks, the size slider's change resizes the decal, and the arrows beside the guns and
	// the decals step through them.
	static void AddPaintPanel(GameObject ui, PettingGuestureAnimationsHandler hints)
	{
		GameObject panel = Layout.AddChild(ui, "PaintPanel");
		PaddockDinoPaintManager paint = panel.AddComponent<PaddockDinoPaintManager>();
		paint.PaddocGuestureAnimationHandler = hints;
		paint.PaddockCamera = ui.transform.FindChild("PaddockCamera").camera;
		paint.PaintSprayEffect = Prefab("PaintSpray", spray =>
		{
			spray.AddComponent<ParticleSystem>().duration = 1;
			Add<ParticleSystem>(spray, "Splash");
		});
		paint.PaintSprayPrefab = Prefab("PaintSprayGun", FillSprayGun);
		GameObject guns = Layout.AddChild(panel, "SprayGuns");
		paint.PaintGunScrollView = guns.AddComponent<UIScrollView>();
		paint.PaintGunsCenterHandler = Add<UICenterOnChild>(guns, "Guns");
		paint.PaintGunsWrapper = Wrapper(panel, "GunArrows", paint.PaintGunsCenterHandler.gameObject);
		Layout.OnClick(Layout.AddChild(panel, "ResetPaint"), paint.OnPressReset);

		GameObject decals = Layout.AddChild(panel, "Decals");
		DinoDecalManager decalManager = decals.AddComponent<DinoDecalManager>();
		decalManager.Slider = Layout.Control<UISlider>(decals, "Size");
		EventDelegate.Add(decalManager.Slider.onChange, decalManager.SetTiling);
		GameObject scroll = Layout.AddChild(decals, "DecalScroll");
		scroll.AddComponent<UIScrollView>().movement = UIScrollView.Movement.Vertical;
		GameObject items = Layout.AddChild(scroll, "DecalItems");
		items.AddComponent<UICenterOnChild>();
		decalManager.DecalScrollView = items.AddComponent<DecallScrolViewHandler>();
		decalManager.DecalScrollView.Wrapper = Wrapper(decals, "DecalArrows", items);
		decalManager.DecalScrollView.DecalPrefab = Prefab("DecalItem", item =>
		{
			item.AddComponent<BoxCollider>();
			item.AddComponent<UIDecalScrollPanelItemHandler>().IconSprite = Add<UISprite>(item, "Icon");
		});
		foreach ((string name, Color value) colour in new[] { ("White", Color.white), ("Red", Color.red), ("Green", Color.green), ("Blue", Color.blue), ("Yellow", Color.yellow) })
		{
			UISprite swatch = Layout.Control<UISprite>(decals, colour.name);
			swatch.color = colour.value;
			swatch.gameObject.AddComponent<UIColorDecalItemHandler>();
		}
		Layout.Control<UIDecalResetButton>(decals, "Reset");

		DragDropBerryItem berry = Add<DragDropBerryItem>(panel, "Berry");
		berry.gameObject.AddComponent<UISprite>().color = GameManager.Get().BerryColors[BerryColor.PURPLE];
		berry.mInventoryItem = new InventoryBerry { meInventoryType = eInteractionType.eBerries, ColorOfBerry = BerryColor.PURPLE, mColor = berry.GetComponent<UISprite>().color };
	}

	static ArrowsBasedScrolViewlWrapper Wrapper(GameObject parent, string name, GameObject list)
	{
		ArrowsBasedScrolViewlWrapper wrapper = Add<ArrowsBasedScrolViewlWrapper>(parent, name);
		wrapper.WrapContent = list.AddComponent<UIWrapContent>();
		wrapper.CenterOnChild = list.GetComponent<UICenterOnChild>();
		Layout.OnClick(Layout.AddChild(wrapper.gameObject, "Previous"), wrapper.OnClickPrevious);
		Layout.OnClick(Layout.AddChild(wrapper.gameObject, "Next"), wrapper.OnClickNext);
		return wrapper;
	}

	static void FillSprayGun(GameObject gun)
	{
		gun.AddComponent<StoryEvent>();
		StorybookTextData caption = gun.AddComponent<StorybookTextData>();
		caption.StorybookEvent = eStorybookEvent.eInteract;
		caption.StorybookItem = eInteractionType.ePainting;
		caption.TextIndex = "Blasted with berries";
		gun.AddComponent<BoxCollider>();
		PaintSprayGun spray = gun.AddComponent<PaintSprayGun>();
		spray.NossleFillSprite = Add<UISprite>(gun, "Nossle");
		spray.TankFillSprite = Add<UISprite>(gun, "Tank");
		spray.BerryIcon = Add<UISprite>(gun, "Berry");
		spray.TankSprayEaseType = iTween.EaseType.linear;
	}

	// The cutscenes that CutsceneManager finds under it: the intro and the hatching.
	static void AddCutscenes(GameObject cutscenes)
	{
		AddIntro(cutscenes);
		AddHatching(cutscenes);
	}

	// A take of a cutscene: its camera, whose clip's end ends the take, and the other items it plays.
	static GameObject AddTake(GameObject cutscene, string name, float length, params string[] items)
	{
		GameObject take = Layout.AddChild(cutscene, name);
		take.AddComponent<CutsceneVariation>();
		GameObject camera = Layout.AddChild(take, name + "Camera");
		camera.AddComponent<Camera>();
		Clip(camera, name + "Camera", length);
		camera.AddComponent<CutsceneItemHandler>();
		foreach (string item in items)
		{
			GameObject prop = Layout.AddChild(take, item);
			Clip(prop, item, length);
			prop.AddComponent<CutsceneItemHandler>();
		}
		return take;
	}

	static Animation Clip(GameObject go, string name, float length)
	{
		Animation animation = go.AddComponent<Animation>();
		animation.clip = new AnimationClip { name = name, length = length };
		return animation;
	}

	// The intro: the storybook opens with its music, the ambient sounds silent until its end, then the camera glides
	// from above the valley down behind the player (or to the first egg, before Archie has hatched).
	static void AddIntro(GameObject cutscenes)
	{
		GameObject intro = Layout.AddChild(cutscenes, "Intro");
		StoryBookCutsceneHandler handler = intro.AddComponent<StoryBookCutsceneHandler>();
		handler.CurrentCutsceneType = CutsceneHandler.CutsceneType.Intro;
		handler.HideGUI = true;
		CutsceneSoundHandler sound = intro.AddComponent<CutsceneSoundHandler>();
		sound.SoundName = string.Empty;
		sound.PlaylistClip = "Music_Intro";
		sound.DisableAmbientSounds = true;
		AddTake(intro, "IntroTake", 1, "IntroBook");

		GameObject glide = Layout.AddChild(cutscenes.transform.root.gameObject, "IntroCameraPath");
		PathCameraToPosition path = glide.AddComponent<PathCameraToPosition>();
		path.CameraWorldPosition = new Vector3(0, 20, -30);
		path.CameraWorldRotationEuler = new Vector3(30, 0, 0);
		path.FOV = 50;
		path.fDelay = 0;
		path.TransitionDuration = 7;
		path.PageTransition = Prefab("PageTransition", page => Clip(page, "PageTurn", 1.8f));
		handler.NotifyOnEnd = glide;
	}

	// The hatching: its take, and for each kind the parts HatchingCutsceneHandler picks by DinoHatchingID: the egg
	// to tap (on the EggShell layer), the breaking egg, the camera (whose clip plays as it is shown and pauses for the
	// taps), where the player watches from, the sound and where the hatchling appears.
	static void AddHatching(GameObject cutscenes)
	{
		GameObject hatching = Layout.AddChild(cutscenes, "Hatching");
		hatching.AddComponent<HatchingCutsceneHandler>().CurrentCutsceneType = CutsceneHandler.CutsceneType.Hatching;
		AddTake(hatching, "HatchTake", 0.5f);
		RuntimeAnimatorController shell = new RuntimeAnimatorController { states = { "Base Layer.idle", "Base Layer.Tap" } };
		shell.transitions.Add((null, "IsPlayerTap", "Base Layer.Tap"));
		shell.transitions.Add(("Base Layer.Tap", null, "Base Layer.idle"));
		foreach (PlayerManager.DinosaurType type in Dinosaurs)
		{
			Vector3 egg = EggOf(type);
			GameObject prop = Box(hatching, type + "EggProp", egg + new Vector3(0, 0.5f, 0), new Vector3(0.8f, 1, 0.8f), Layer("EggShell"));
			HatchPart(prop, type, HatchCutsceneElement.eEggProp);
			prop.AddComponent<Animator>().runtimeAnimatorController = shell;
			prop.AddComponent<HatchableEgg>();
			HatchPart(At(hatching, type + "BreakingEgg", egg), type, HatchCutsceneElement.eAnimatedEgg);
			GameObject camera = At(hatching, type + "HatchCamera", egg + new Vector3(0, 1.5f, -4));
			camera.transform.LookAt(egg + new Vector3(0, 0.5f, 0));
			HatchPart(camera, type, HatchCutsceneElement.eCamera);
			camera.AddComponent<Camera>();
			camera.AddComponent<AudioListener>().enabled = false;
			Animation shot = Clip(camera, type + "Hatch", 4);
			shot.playAutomatically = true;
			shot.clip.AddEvent(new AnimationEvent { functionName = "TriggerCameraPause", time = 1 });
			HatchPart(At(hatching, type + "Watcher", egg + new Vector3(0, 0, -2.5f)), type, HatchCutsceneElement.eCharacter);
			GameObject sound = At(hatching, type + "HatchSound", egg);
			HatchPart(sound, type, HatchCutsceneElement.eSoundHandler);
			CutsceneSoundHandler music = sound.AddComponent<CutsceneSoundHandler>();
			music.SoundName = "EggHatch";
			music.SoundSource = sound.transform;
			music.PlaylistClip = "Music_Hatch";
			HatchPart(At(hatching, type + "Hatchling", egg + new Vector3(0, 0, 1.5f)), type, HatchCutsceneElement.eSpawnPoint);
		}
	}

	static void HatchPart(GameObject go, PlayerManager.DinosaurType type, HatchCutsceneElement element)
	{
		DinoHatchingID id = go.AddComponent<DinoHatchingID>();
		id.DinosaurType = type;
		id.CutsceneElement = element;
	}
}
