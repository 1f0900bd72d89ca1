// The engine's part: the game level (DinoGame), made with the game's own classes in the layout its code looks for,
// with the inspector fields each reads and the names, tags and layers it finds them by. Art is blank placeholders.
// Other files of this partial class add the level's further parts through the partial methods below.
using System.Linq;
using UnityEngine;

public static partial class GameLevel
{
	// The level's further parts, each in a file of its own: achievements, needs and chapters; paddock, hatching,
	// cutscenes and mini-games; Darwin and the storybook.
	static partial void AddProgress(GameObject world, GameObject ui);
	static partial void AddSetPieces(GameObject world, GameObject ui);
	static partial void AddDarwin(GameObject world, GameObject ui);
	static partial void AddMiniGames(GameObject world, GameObject ui);

	// The HUD and cameras wake first, then the world, then the managers that look the world up (PlayerManager
	// last), as the game's script order has it; each root is built inactive, then switched on.
	public static void Create()
	{
		// The HUD stands apart from the world; one of its units is a pixel of the screen, as the UI camera sees it.
		GameObject ui = new GameObject("UI Root (2D)");
		ui.SetActive(false);
		ui.transform.position = new Vector3(0, 1000, 0);
		ui.transform.localScale = Vector3.one * UI_SCALE;
		GameObject world = new GameObject("GameRoot");
		world.SetActive(false);

		AddCameras(ui);
		AddMenus(ui);
		AddControls(ui);
		AddWorld(world);
		AddProgress(world, ui);
		AddSetPieces(world, ui);
		AddDarwin(world, ui);
		AddMiniGames(world, ui);
		AddManagers(world, ui);

		ui.SetActive(true);
		world.SetActive(true);
	}

	// The world size of a HUD unit: a screen's height of pixels fills the UI camera's 60 degree view at 10 units.
	const float UI_SCALE = 11.547f / 768;

	static T Add<T>(GameObject parent, string name) where T : Component
	{
		return Layout.Add<T>(parent, name);
	}

	static GameObject At(GameObject parent, string name, Vector3 position)
	{
		GameObject child = Layout.AddChild(parent, name);
		child.transform.position = position;
		return child;
	}

	// A box collider of the given world size (its scale), on the given layer.
	static GameObject Box(GameObject parent, string name, Vector3 position, Vector3 size, int layer = 0)
	{
		GameObject box = At(parent, name, position);
		Vector3 scale = parent.transform.lossyScale;
		box.transform.localScale = new Vector3(size.x / scale.x, size.y / scale.y, size.z / scale.z);
		box.layer = layer;
		box.AddComponent<BoxCollider>();
		return box;
	}

	static void AddCameras(GameObject ui)
	{
		Camera uiCamera = Add<Camera>(ui, "UICamera");
		uiCamera.transform.localPosition = new Vector3(0, 0, -10 / UI_SCALE);
		Add<GTAZoomCameraHandler>(ui, "GTAZoomCamera").gameObject.AddComponent<Camera>();
		Add<Camera>(ui, "PaddockCamera").enabled = false;
		Add<Camera>(ui, "MiniMapCamera");
		Add<UIMiniMap>(ui, "MiniMap");
		GameObject map = Layout.AddChild(ui, "NJG MiniMap");
		map.AddComponent<NJGMap>();
		// A tap on the map.
		MapViewHandler mapView = map.AddComponent<MapViewHandler>();
		mapView.MiniMapCollider = (BoxCollider)Layout.OnClick(map, mapView.OnTap).collider;
		Add<Camera>(map, "_NJGMapRenderer");
		Add<MiniMapManager>(ui, "MiniMapManager");
		CameraManager cameras = Add<CameraManager>(ui, "CameraManager");
		cameras.ChaseGameCamera.CamRig = Layout.AddChild(ui, "ChaseCameraRig").transform;
		// The developer's camera stepper: the mode's name, and arrows to the next mode and the one before.
		GameObject cameraLabel = Add<UILabel>(ui, "CurrentCameraLabel").gameObject;
		Layout.OnClick(Layout.AddChild(cameraLabel, "Up"), cameras.IncrementCamera);
		Layout.OnClick(Layout.AddChild(cameraLabel, "Down"), cameras.DecrementCamera);
		InputManager input = Add<InputManager>(ui, "InputManager");
		input.SwipeParameters = new SwipeParameters();
		input.CombatSlashParamters = new SlashParameters();
		input.PinchInParameters = new PinchParameters { Direction = PinchParameters.PinchDirection.In };
		input.PinchOutParameters = new PinchParameters { Direction = PinchParameters.PinchDirection.Out };
		input.StrokeGestureParameters = new StrokeParameters();
	}

	static void AddMenus(GameObject ui)
	{
		GameObject attract = Layout.AddChild(ui, "GUIAttract");
		GUIAttractHandler attractHandler = attract.AddComponent<GUIAttractHandler>();
		Layout.AddChild(attract, "TapToPlay");

		GameObject menus = Layout.AddChild(ui, "Menus");
		menus.AddComponent<MenuManager>();
		GameObject cutscene = Layout.AddChild(menus, "CutsceneMenu");
		cutscene.AddComponent<CutsceneMenu>().TapToHatchNotification = Layout.AddChild(cutscene, "TapToHatch");

		GameObject exploration = Layout.AddChild(menus, "ExplorationUI");
		ExplorationUIMenuHandler hud = exploration.AddComponent<ExplorationUIMenuHandler>();
		hud.CurrentMenuType = MenuManager.MenuType.ExplorationUI;
		hud.AttaactHandler = attractHandler;
		hud.DelayForChapeterObjetive = 10;
		GameObject buttons = Layout.AddChild(exploration, "MenuButtons");
		hud.MenuButtonsRoot = buttons.transform;
		hud.MenuButtonsPositionTweens = new[] { "Awards", "Collection", "Map" }.Select(name => Add<TweenPosition>(buttons, name)).ToArray();
		hud.MenuButtonsScaleTweens = new TweenScale[0];
		Layout.OnClick(hud.MenuButtonsPositionTweens[0].gameObject, hud.GotoAwards);
		Layout.OnClick(hud.MenuButtonsPositionTweens[1].gameObject, hud.GotoCollection);
		// The arrow that opens and closes the menu buttons.
		Layout.OnClick(Layout.AddChild(buttons, "Arrow"), hud.OnToggleMenuButtons);
		hud.BackToHomeButtonTween = Add<TweenPosition>(exploration, "HomeButton");
		Layout.OnClick(hud.BackToHomeButtonTween.gameObject, hud.GoBackToTitleScreen);
		hud.DinoNameRoot = Add<TweenPosition>(exploration, "DinoName");
		Add<UILabel>(hud.DinoNameRoot.gameObject, "LabelName");
		hud.Leaves = new[] { Add<TweenScale>(exploration, "Leaf") };
		hud.NewlyAwardCounter = Add<UILabel>(Layout.AddChild(exploration, "AwardsBadge"), "Count");
		hud.NewlyCollectionsCounter = Add<UILabel>(Layout.AddChild(exploration, "CollectionsBadge"), "Count");
		hud.GoBackToTitleScreenPopUp = Layout.AddChild(exploration, "GoHomePopUp");
		hud.GoBackToTitleScreenMessage = Add<UILabel>(hud.GoBackToTitleScreenPopUp, "Message");
		Layout.OnClick(Layout.AddChild(hud.GoBackToTitleScreenPopUp, "Yes"), hud.LoadTitleScreenFromGoHome);
		Layout.OnClick(Layout.AddChild(hud.GoBackToTitleScreenPopUp, "No"), hud.CloseGoBackPopup);
		// The chapter's end: on to the storybook, or play on.
		hud.ChapterCompletePopup = Layout.AddChild(exploration, "ChapterCompletePopUp");
		Layout.OnClick(Layout.AddChild(hud.ChapterCompletePopup, "StoryBook"), hud.LoadTitleScreenFromSkipToStoryAfterCompletingIt);
		Layout.OnClick(Layout.AddChild(hud.ChapterCompletePopup, "Close"), hud.CloseGoStoryBookPopup);
		hud.BrimeNixDarwinButton = Layout.AddChild(exploration, "DarwinButton");
		// What the level's inspector fields point at as prefabs (the notices' award particles here, the collections'
		// and awards' items): kept inactive, so that only their clones wake. The notices are made as the front end's.
		GameObject prefabs = Layout.AddChild(ui, "Prefabs");
		prefabs.SetActive(false);
		hud.NotificationQueue = FrontEndLevel.AddNotifications(exploration, prefabs);
		// The icons of the friends that follow, each of which makes its dinosaur the one played.
		GameObject friends = Layout.AddChild(exploration, "Friends");
		Add<UITable>(friends, "Table");
		DinoFriendMenuButtons icons = friends.AddComponent<DinoFriendMenuButtons>();
		TweenScale Icon(PlayerManager.DinosaurType type)
		{
			TeleportButton teleport = Layout.Control<TeleportButton>(friends, type.ToString());
			teleport.DinoType = type;
			return teleport.gameObject.AddComponent<TweenScale>();
		}
		icons.ZupaysaurusIcon = Icon(PlayerManager.DinosaurType.Zupaysaurus);
		icons.StegosaurusIcon = Icon(PlayerManager.DinosaurType.Stegosaurus);
		icons.TRexIcon = Icon(PlayerManager.DinosaurType.TRex);
		icons.OviraptorIcon = Icon(PlayerManager.DinosaurType.Oviraptor);
		icons.SpinosaurusIcon = Icon(PlayerManager.DinosaurType.Spinosaurus);
		icons.CerasinopsIcon = Icon(PlayerManager.DinosaurType.Cerasinops);
		icons.TriceratopsIcon = Icon(PlayerManager.DinosaurType.Triceratops);
		icons.DromiIcon = Icon(PlayerManager.DinosaurType.Dromiceiomimus);
		// The game neither shows nor hides this one (it indexes the other seven), so it stays as the scene keeps it: off.
		icons.DromiIcon.gameObject.SetActive(false);
		hud.FriendsIconHandler = icons;

		Layout.AddChild(menus, "PaddockUI").AddComponent<PaddockMenuHandler>();

		// Darwin's speech bubble, for the hints play raises through the tutorial.
		AddBubble(ui);

		GameObject chapterName = Layout.AddChild(ui, "ChapterName");
		ChapterNameLabelRoot chapterLabels = chapterName.AddComponent<ChapterNameLabelRoot>();
		chapterLabels.Title = Add<UILabel>(chapterName, "Title");
		chapterLabels.Description = Add<UILabel>(chapterName, "Description");
		GameObject book = Layout.AddChild(ui, "BookDescription");
		BookDescription bookDescription = book.AddComponent<BookDescription>();
		bookDescription.ChapterImage = Add<UITexture>(book, "Image");
		bookDescription.Description = Add<UILabel>(book, "Description");
	}

	// The on-screen controls: the pad's slider and joystick with the icon a long touch starts on, the joystick
	// buttons (held, each reports NGUI's OnPress) and the action button.
	static void AddControls(GameObject ui)
	{
		GameObject slider = Layout.AddChild(ui, "PadSlider");
		slider.AddComponent<TweenPosition>();
		slider.AddComponent<UISlider>();
		slider.AddComponent<PadSlider>();

		GameObject stick = Layout.AddChild(ui, "VirtualJoystick");
		stick.transform.localPosition = new Vector3(-200, -130, 0);
		VirtualJoystick joystick = stick.AddComponent<VirtualJoystick>();
		joystick.MySprite = stick.AddComponent<UITexture>();
		joystick.MySprite.width = 200;
		joystick.MySprite.height = 200;
		joystick.ThumbSprite = Add<UISprite>(stick, "Thumb");
		joystick.MyCamera = ui.transform.FindChild("UICamera").camera;
		Box(stick, "ControlIcon", stick.transform.position, new Vector3(1, 1, 0.1f)).AddComponent<TankControlIconHandler>();
		GameObject twist = Box(ui, "ThreeFingerTwistSprite", ui.transform.position + new Vector3(200, -130, 0) * UI_SCALE, new Vector3(3, 3, 0.1f));
		twist.AddComponent<UISprite>();

		GameObject buttons = Layout.AddChild(ui, "OnScreenJoystick");
		OnScreenJoystick onScreen = buttons.AddComponent<OnScreenJoystick>();
		onScreen.LeftButton = Layout.AddChild(buttons, "Left");
		onScreen.RightButton = Layout.AddChild(buttons, "Right");
		onScreen.UpButton = Layout.AddChild(buttons, "Up");
		foreach (GameObject held in new[] { onScreen.LeftButton, onScreen.RightButton, onScreen.UpButton })
		{
			held.AddComponent<BoxCollider>();
		}
		GameObject action = Layout.AddChild(ui, "ActionButton");
		action.AddComponent<UISprite>();
		action.AddComponent<BoxCollider>();
		action.AddComponent<DinoActionButton>().CurrentActionType = PlayerManager.ActionType.Interact;
	}
}
