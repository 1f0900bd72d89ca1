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
		AddManagers(world);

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
		map.AddComponent<MapViewHandler>().MiniMapCollider = map.AddComponent<BoxCollider>();
		Add<Camera>(map, "_NJGMapRenderer");
		Add<MiniMapManager>(ui, "MiniMapManager");
		Add<CameraManager>(ui, "CameraManager").ChaseGameCamera.CamRig = Layout.AddChild(ui, "ChaseCameraRig").transform;
		Add<UILabel>(ui, "CurrentCameraLabel");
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
		hud.BackToHomeButtonTween = Add<TweenPosition>(exploration, "HomeButton");
		hud.DinoNameRoot = Add<TweenPosition>(exploration, "DinoName");
		Add<UILabel>(hud.DinoNameRoot.gameObject, "LabelName");
		hud.Leaves = new[] { Add<TweenScale>(exploration, "Leaf") };
		hud.NewlyAwardCounter = Add<UILabel>(Layout.AddChild(exploration, "AwardsBadge"), "Count");
		hud.NewlyCollectionsCounter = Add<UILabel>(Layout.AddChild(exploration, "CollectionsBadge"), "Count");
		hud.GoBackToTitleScreenPopUp = Layout.AddChild(exploration, "GoHomePopUp");
		hud.GoBackToTitleScreenMessage = Add<UILabel>(hud.GoBackToTitleScreenPopUp, "Message");
		hud.ChapterCompletePopup = Layout.AddChild(exploration, "ChapterCompletePopUp");
		hud.BrimeNixDarwinButton = Layout.AddChild(exploration, "DarwinButton");
		hud.NotificationQueue = AddNotifications(exploration);
		GameObject friends = Layout.AddChild(exploration, "Friends");
		Add<UITable>(friends, "Table");
		DinoFriendMenuButtons icons = friends.AddComponent<DinoFriendMenuButtons>();
		icons.ZupaysaurusIcon = Add<TweenScale>(friends, "Zupaysaurus");
		icons.StegosaurusIcon = Add<TweenScale>(friends, "Stegosaurus");
		icons.TRexIcon = Add<TweenScale>(friends, "TRex");
		icons.OviraptorIcon = Add<TweenScale>(friends, "Oviraptor");
		icons.SpinosaurusIcon = Add<TweenScale>(friends, "Spinosaurus");
		icons.CerasinopsIcon = Add<TweenScale>(friends, "Cerasinops");
		icons.TriceratopsIcon = Add<TweenScale>(friends, "Triceratops");
		icons.DromiIcon = Add<TweenScale>(friends, "Dromiceiomimus");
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

	static NotificationMessageQueue AddNotifications(GameObject parent)
	{
		GameObject root = Layout.AddChild(parent, "Notifications");
		NotificationMessageQueue queue = root.AddComponent<NotificationMessageQueue>();
		NotificationMessageView View(string name)
		{
			GameObject go = Layout.AddChild(root, name);
			go.AddComponent<UISprite>();
			go.AddComponent<TweenAlpha>();
			NotificationMessageView view = go.AddComponent<NotificationMessageView>();
			view.Heading = Add<UILabel>(go, "Heading");
			view.SubHeading = Add<UILabel>(go, "SubHeading");
			view.Leaves = new TweenScale[0];
			view.IconTween = Add<TweenScale>(go, "Icon");
			view.OnBecomeVisibleTween = go.AddComponent<TweenScale>();
			return view;
		}
		queue.AreaNotification = View("Area");
		queue.AchivementNotification = View("Achievement");
		queue.CollectableNotification = View("Collectable");
		queue.InformationNotification = View("Information");
		queue.ChapterNotification = View("Chapter");
		queue.BowlingNotification = View("Bowling");
		queue.AwardsParticalEffect = Layout.AddChild(root, "AwardsEffect");
		return queue;
	}

	// The on-screen controls: the pad's slider and joystick with the icon a long touch starts on, the joystick
	// buttons and the action button.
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
		GameObject action = Layout.AddChild(ui, "ActionButton");
		action.AddComponent<UISprite>();
		action.AddComponent<DinoActionButton>().CurrentActionType = PlayerManager.ActionType.Interact;
	}
}
