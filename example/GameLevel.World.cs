// The game level's world: ground and areas, the profile's dinosaurs at their paddocks and start positions, an adult,
// a bug and a paddock dinosaur, the resources they use (food, water, a nest, a fossil and a prop), landmarks, the
// boat line, the music triggers and ambient sounds, and the managers that look them up. Positions are on a flat
// ground whose top is y = 0; sizes are the objects' scales.
using System.Linq;
using UnityEngine;

public static partial class GameLevel
{
	static readonly PlayerManager.DinosaurType[] Dinosaurs = Enumerable.Range(1, 8).Select(i => (PlayerManager.DinosaurType)i).ToArray();

	static int Layer(string name)
	{
		return LayerMask.NameToLayer(name);
	}

	// A type's paddock, where its dinosaur lives, in a row north of the start positions.
	static Vector3 PaddockOf(PlayerManager.DinosaurType type)
	{
		return new Vector3(((int)type - 4) * 20, 0, 40);
	}

	// Where ChapterManager puts the player at the start of a day ("<type>startpos").
	static Vector3 StartOf(PlayerManager.DinosaurType type)
	{
		return new Vector3(((int)type - 4) * 6, 0, 0);
	}

	static void AddWorld(GameObject world)
	{
		GameObject ground = Box(world, "Ground", new Vector3(0, -0.5f, 0), new Vector3(400, 1, 400), Layer("Terrain"));
		ground.tag = "Terrain";
		// Ground outside every paddock's patch is no dinosaur's area, so one that wanders off its patch walks home.
		ground.AddComponent<DinoAreaID>().AreaID = GameManager.DinoAreaID.NONE;
		Layout.AddChild(world, "CameraRig");
		GameObject navTarget = Layout.AddChild(world, "NavTarget");
		navTarget.AddComponent<SparkleMotion>().sparkles = navTarget.AddComponent<ParticleEmitter>();
		RuntimeAnimatorController controller = DinosaurController();
		foreach (PlayerManager.DinosaurType type in Dinosaurs)
		{
			At(world, type.ToString().ToLower() + "startpos", StartOf(type));
			AddPaddock(world, type);
			AddDinosaur(world, type, navTarget, controller);
		}
		AddResources(world);
		Layout.AddChild(world, "Landmarks").AddComponent<LandmarkManager>();
		foreach (var landmark in new[] { (name: "Volcano", at: new Vector3(60, 0, 60)), (name: "River", at: new Vector3(-60, 0, 20)) })
		{
			GameObject mark = At(world.transform.FindChild("Landmarks").gameObject, landmark.name, landmark.at);
			mark.AddComponent<Landmark>().LandmarkName = landmark.name;
			// The minimap marks it by its map item.
			mark.AddComponent<NJGMapItem>();
		}
		AddAdult(world, PlayerManager.DinosaurType.Cerasinops, new Vector3(-20, 0, 15));
		AddBug(world, new Vector3(10, 0, -15));
		AddBoats(world);
		// The paddock's own dinosaur, poked with a tap through the paddock camera.
		GameObject cuddled = At(world, "PaddockCerasinops", new Vector3(80, 0, -60));
		cuddled.AddComponent<CapsuleCollider>();
		cuddled.AddComponent<Animator>();
		cuddled.AddComponent<DinoPaddockBehavior>().DinosaurType = PlayerManager.DinosaurType.Cerasinops;
		AddMusicTrigger(world, MusicTrigger.TriggerType.Danger, new Vector3(0, 0, -40));
		AddMusicTrigger(world, MusicTrigger.TriggerType.DangerStop, new Vector3(0, 0, -30));
		AddMusicTrigger(world, MusicTrigger.TriggerType.Sting, new Vector3(30, 0, -30));
	}

	// The paddock: a raised patch of ground that tells a dinosaur's area, and a trigger that tells it is home.
	static void AddPaddock(GameObject world, PlayerManager.DinosaurType type)
	{
		GameObject patch = Box(world, type + "Area", PaddockOf(type) - new Vector3(0, 0.495f, 0), new Vector3(16, 1, 16), Layer("Terrain"));
		patch.AddComponent<DinoAreaID>().AreaID = AreaOf(type);
		GameObject paddock = Box(world, type + "Paddock", PaddockOf(type), new Vector3(12, 2, 12));
		paddock.collider.isTrigger = true;
		paddock.AddComponent<DinoID>().DinosaurType = type;
		paddock.AddComponent<PaddockHandler>();
	}

	static GameManager.DinoAreaID AreaOf(PlayerManager.DinosaurType type)
	{
		GameManager.DinoAreaID area;
		return System.Enum.TryParse(type.ToString(), out area) ? area : GameManager.DinoAreaID.NONE;
	}

	static PlayerManager.NutritionType DietOf(PlayerManager.DinosaurType type)
	{
		switch (type)
		{
			case PlayerManager.DinosaurType.Spinosaurus:
			case PlayerManager.DinosaurType.Zupaysaurus:
			case PlayerManager.DinosaurType.TRex:
				return PlayerManager.NutritionType.Carnivorous;
			case PlayerManager.DinosaurType.Oviraptor:
				return PlayerManager.NutritionType.Omnivore;
			default:
				return PlayerManager.NutritionType.Vegetarian;
		}
	}

	// A dinosaur as DinoBehavior finds its parts: agent, collider, body, animator with the dinosaurs' controller,
	// navigation with the control presets, the ground aligner and map marker on children.
	static void AddDinosaur(GameObject world, PlayerManager.DinosaurType type, GameObject navTarget, RuntimeAnimatorController controller)
	{
		GameObject dino = At(world, type.ToString(), PaddockOf(type));
		dino.AddComponent<NavMeshAgent>().speed = 4;
		dino.AddComponent<CapsuleCollider>().radius = 1;
		dino.AddComponent<Rigidbody>().isKinematic = true;
		dino.AddComponent<Animator>().runtimeAnimatorController = controller;
		dino.AddComponent<PlayerNav>().Target = navTarget;
		DinoNavigationHandler navigation = dino.AddComponent<DinoNavigationHandler>();
		navigation.ControlPresets = new System.Collections.Generic.List<ControlSystemPreset>
		{
			Preset(eControlSystem_Preset.ClickAndRun, eControlSystem.ePointAndClick, CameraMode.FollowNavigatingCameraParameters),
			// The chase hands the player this preset (ChaseDinoAvatar), so it runs with the pad.
			Preset(eControlSystem_Preset.SmashCops, eControlSystem.eTankControl, CameraMode.StandardFixedRotation),
			Preset(eControlSystem_Preset.TapHoldAndRun, eControlSystem.eTankControl, CameraMode.ReverseDirectSteadyCameraParameters_3),
		};
		navigation.Tank_Controller.mAccelerationRate = 6;
		navigation.Tank_Controller.mRunningAccelerationRate = 10;
		navigation.Tank_Controller.mDecelerationRate = 8;
		DinoBehavior behavior = dino.AddComponent<DinoBehavior>();
		behavior.DinosaurType = type;
		behavior.NutritionType = DietOf(type);
		behavior.MyDinoAreaID = AreaOf(type);
		behavior.CancelIdleSound1 = type + "Idle";
		behavior.CancelIdleSound2 = type + "Waypoint";
		At(dino, "Align", dino.transform.position).AddComponent<AlignNavMeshAgentWithTerrain>();
		At(dino, "MapItem", dino.transform.position).AddComponent<NJGMapItem>();
		At(dino, type.ToString().ToLower() + "_body", dino.transform.position).AddComponent<SkinnedMeshRenderer>();
	}

	static ControlSystemPreset Preset(eControlSystem_Preset preset, eControlSystem scheme, CameraMode camera)
	{
		return new ControlSystemPreset { PresetEnum = preset, ControlScheme = scheme, InvertedControlScheme = scheme, CamMode = camera };
	}

	// The dinosaurs' animator controller. Each layer starts in its first state (the base layer in Idle, another in
	// an empty one); each action's parameter leads from any state to the state DinoAnimationHandler's data lists
	// for it ("Base Layer.<action>" where the data lists none). The short actions go back to their layer's first
	// state once played; the sleep trigger, asleep, wakes the dinosaur up, and waking up ends in Idle. Turned about, a
	// dinosaur flees until told to stop.
	static readonly PlayerManager.ActionType[] sOneShots =
	{
		PlayerManager.ActionType.Interact, PlayerManager.ActionType.Sneeze, PlayerManager.ActionType.DontLikeIt,
		PlayerManager.ActionType.Attract, PlayerManager.ActionType.BalanceLeft, PlayerManager.ActionType.BalanceRight,
		PlayerManager.ActionType.RollLeft, PlayerManager.ActionType.RollRight, PlayerManager.ActionType.Nope,
		PlayerManager.ActionType.AIInteract, PlayerManager.ActionType.Recoil, PlayerManager.ActionType.RunLook,
		PlayerManager.ActionType.RunOut, PlayerManager.ActionType.StopFleeing,
	};

	static RuntimeAnimatorController DinosaurController()
	{
		var states = Serialization.DeserialiseFromTextAsset<AnimationHashInfo>((TextAsset)Resources.Load("AnimatorStateHashes")).AnimationsInfo;
		var parameters = Serialization.DeserialiseFromTextAsset<AnimatorParameterInfo>((TextAsset)Resources.Load("AnimatorParameters")).ParametersInfo;
		RuntimeAnimatorController controller = new RuntimeAnimatorController();
		controller.states.Add("Base Layer.Idle");
		foreach (var parameter in parameters)
		{
			var listed = states.FirstOrDefault(state => state.Type == parameter.Type);
			string state = listed != null ? listed.Name : "Base Layer." + parameter.Type;
			string layer = state.Substring(0, state.LastIndexOf('.'));
			if (!controller.states.Any(s => s.StartsWith(layer + ".")))
			{
				controller.states.Add(layer + ".Empty");
			}
			if (!controller.states.Contains(state))
			{
				controller.states.Add(state);
			}
			controller.transitions.Add((null, parameter.Name, state));
			if (sOneShots.Contains(parameter.Type))
			{
				controller.transitions.Add((state, null, controller.states.First(s => s.StartsWith(layer + "."))));
			}
			if (parameter.Type == PlayerManager.ActionType.AboutTurn)
			{
				controller.states.Add("Base Layer.Flee");
				controller.transitions.Add((state, null, "Base Layer.Flee"));
			}
			if (parameter.Type == PlayerManager.ActionType.Sleep)
			{
				controller.states.Add("Base Layer.WakeUp");
				controller.transitions.Insert(0, (state, parameter.Name, "Base Layer.WakeUp"));
				controller.transitions.Add(("Base Layer.WakeUp", null, "Base Layer.Idle"));
			}
		}
		return controller;
	}

	static Pickup AddPickup(GameObject world, string name, eInteractionType type, Vector3 position, string id = "")
	{
		GameObject go = At(world, name, position);
		Pickup pickup = go.AddComponent<Pickup>();
		pickup.mInventoryItem = new InventoryItem { meInventoryType = type, mAchievementKey = name.ToLower() };
		pickup.NurturingPickUpID = id;
		Box(go, name + "Trigger", position, new Vector3(1, 1, 1), Layer("NurturingIcons")).collider.isTrigger = true;
		return pickup;
	}

	// Resources ahead of the start positions: the Cerasinops nest, a fossil, food (grass and meat, each shown one
	// item at a time by its handler) and water; and a prop to break.
	static void AddResources(GameObject world)
	{
		Vector3 ahead = new Vector3(0, 0, 6);
		AddPickup(world, "Nest", eInteractionType.eNest, StartOf(PlayerManager.DinosaurType.Cerasinops) + ahead, "Nest").DinosaurType = PlayerManager.DinosaurType.Cerasinops;
		AddPickup(world, "FossilPickup", eInteractionType.eFossil, StartOf(PlayerManager.DinosaurType.Oviraptor) + ahead, "Fossil");
		foreach (var food in new[] { (name: "Grass", type: eInteractionType.eGrass, at: PlayerManager.DinosaurType.Stegosaurus), (name: "Meat", type: eInteractionType.eMeat, at: PlayerManager.DinosaurType.TRex) })
		{
			Pickup pickup = AddPickup(world, food.name, food.type, StartOf(food.at) + ahead, food.name);
			FoodPickUpHandler handler = pickup.gameObject.AddComponent<FoodPickUpHandler>();
			handler.FoodPickUps = Enumerable.Range(0, 3).Select(i => Layout.AddChild(pickup.gameObject, food.name + i)).ToArray();
		}
		Pickup water = AddPickup(world, "Water", eInteractionType.eWater, StartOf(PlayerManager.DinosaurType.Triceratops) + ahead, "Water");
		water.gameObject.tag = "Water";
		water.transform.GetChild(0).localScale = new Vector3(3, 1, 3);
		GameObject prop = At(world, "BoulderProp", new Vector3(-20, 0, -20));
		prop.AddComponent<PickupProp>().PickupSequenceRange = 1.5f;
		Box(prop, "BoulderTrigger", prop.transform.position, Vector3.one, Layer("NurturingIcons")).collider.isTrigger = true;
	}

	// The river's boat line: its stations (triggers tagged BoatStation) are the points of its path, and it puts a
	// boat (the prefab it loads by name) at each.
	static void AddBoats(GameObject world)
	{
		Engine.Prefabs["BoatBehavior"] = boat =>
		{
			boat.AddComponent<NavMeshAgent>().speed = 3;
			Layout.Add<ParticleEmitter>(boat, "Wake");
			// The hull rocks on the water, and a dinosaur aboard follows it.
			BoatOrientationHandler hull = Layout.Add<BoatOrientationHandler>(boat, "Hull");
			hull.MaxFrecuency = 2;
			hull.MaxDelay = 4;
			hull.RotationSpeed = 1;
			hull.RotationFactor = new Vector3(3, 0, 3);
			boat.AddComponent<BoatBehavior>();
		};
		GameObject line = Layout.AddChild(world, "BoatManager");
		line.AddComponent<PatrolPathDefinition>();
		foreach (Vector3 at in new[] { new Vector3(-100, 0, -60), new Vector3(-100, 0, 60) })
		{
			GameObject station = Box(line, "BoatStation", at, new Vector3(4, 2, 4));
			station.tag = "BoatStation";
			station.collider.isTrigger = true;
		}
		line.AddComponent<BoatManager>().RailCameraController = Layout.AddChild(world, "RailCameraController");
	}

	// An adult of a kind, who greets a baby that comes near.
	static void AddAdult(GameObject world, PlayerManager.DinosaurType type, Vector3 position)
	{
		GameObject adult = At(world, "Adult" + type, position);
		adult.transform.localScale = new Vector3(6, 4, 6);
		adult.AddComponent<BoxCollider>().isTrigger = true;
		RuntimeAnimatorController greeting = new RuntimeAnimatorController();
		greeting.states.AddRange(new[] { "Base Layer.Idle", "Base Layer.Greet" });
		greeting.transitions.Add((null, "IsBaby", "Base Layer.Greet"));
		greeting.transitions.Add(("Base Layer.Greet", null, "Base Layer.Idle"));
		adult.AddComponent<Animator>().runtimeAnimatorController = greeting;
		adult.AddComponent<AudioSource>();
		StorybookTextData caption = adult.AddComponent<StorybookTextData>();
		caption.StorybookEvent = eStorybookEvent.eInteract;
		caption.StorybookItem = eInteractionType.eMom;
		caption.TextIndex = "Met a grown-up";
		Box(adult, "DangerZone", position + new Vector3(0, 1, 0), new Vector3(14, 2, 14)).collider.isTrigger = true;
		adult.transform.FindChild("DangerZone").gameObject.AddComponent<AdultDangerMusicTrigger>().adultDinoType = type;
		DinoAdultBehavior behavior = adult.AddComponent<DinoAdultBehavior>();
		behavior.CancelSound1 = "Adult" + type + "Idle";
		behavior.CancelSound2 = "Adult" + type + "Snore";
	}

	static void AddBug(GameObject world, Vector3 position)
	{
		GameObject bug = At(world, "Bug", position);
		bug.transform.localScale = new Vector3(0.3f, 0.3f, 0.3f);
		bug.AddComponent<NavMeshAgent>().speed = 0.3f;
		bug.AddComponent<BoxCollider>().isTrigger = true;
		bug.AddComponent<Rigidbody>().isKinematic = true;
		bug.AddComponent<Animator>();
		bug.AddComponent<AudioSource>();
		Layout.Add<SkinnedMeshRenderer>(bug, "bug_body");
		Layout.Add<ParticleEmitter>(bug, "Dust");
		bug.AddComponent<BugBehavior>();
	}

	static void AddMusicTrigger(GameObject world, MusicTrigger.TriggerType type, Vector3 position)
	{
		GameObject trigger = Box(world, "Music" + type, position + new Vector3(0, 1, 0), new Vector3(20, 2, 2));
		trigger.collider.isTrigger = true;
		trigger.AddComponent<MusicTrigger>().triggerType = type;
	}

	// The managers that look the world up as they wake, PlayerManager last; the bedtime cutscene ("ZZzz"); the
	// developer's frame rate, quality and control steppers, on the HUD.
	static void AddManagers(GameObject world, GameObject ui)
	{
		GameObject bed = At(world, NightTimeController.GOING_TO_BED_CUTSCENE_OBJECT_NAME, new Vector3(0, 0, -8));
		GoingToBedCutsceneHandler bedtime = bed.AddComponent<GoingToBedCutsceneHandler>();
		bedtime.CurrentCutsceneType = CutsceneHandler.CutsceneType.GoingToBed;
		CutsceneSoundHandler lullaby = bed.AddComponent<CutsceneSoundHandler>();
		lullaby.SoundName = "Lullaby";
		lullaby.SoundSource = bed.transform;
		lullaby.PlaylistClip = "";
		GameObject take = Layout.AddChild(bed, "Sleep");
		take.AddComponent<CutsceneVariation>();
		GameObject shot = Layout.AddChild(take, "SleepCamera");
		shot.AddComponent<Camera>();
		shot.AddComponent<Animation>().clip = new AnimationClip { name = "SleepCamera", length = 5 };
		shot.AddComponent<CutsceneItemHandler>();
		foreach (PlayerManager.DinosaurType type in Dinosaurs)
		{
			Layout.AddChild(bed, "Sleeping" + type).AddComponent<DinoID>().DinosaurType = type;
		}

		GameObject managers = Layout.AddChild(world, "Managers");
		AddCutscenes(Add<CutsceneManager>(managers, "Cutscenes").gameObject);
		Add<StorybookTextData>(managers, "StorybookTextData");
		Add<SoundManager>(managers, "SoundManager").SoundPrefabs = new[] { new SoundUnitsPrefabs { SountUnitPrefab = Prefab("SoundUnit", FillSoundUnit), AmountToBuffer = 3 } };
		Add<SFXManager>(managers, "SFXManager");
		Add<InventoryManager>(managers, "InventoryManager");
		FillFossilManager(Add<FossilPickupManager>(managers, "FossilPickupManager"));
		ObjectPooler pooler = Add<ObjectPooler>(managers, "ObjectPooler");
		pooler.PooledObject = "FootPrint";
		pooler.AmountPooled = 10;
		Engine.Prefabs["FootPrint"] = go => Layout.AddChild(go, "Print");
		Add<NurturingResourceManager>(managers, "NurturingResourceManager");
		// The feeling icon over the player's head, which the player's needs and love states show and hide. The game puts
		// the handler at the player's feet; its tap box stands from there up through the icon, so a tap on the icon finds
		// it first.
		GameObject feelings = Box(managers, "NurturingIcons", Vector3.zero, new Vector3(1, 4, 1), Layer("NurturingIcons"));
		feelings.AddComponent<NurturingIconHandler>().Icons = new[] { "Hunger", "Thirst", "Love", "Tired" }.Select(need => At(feelings, need, new Vector3(0, 1.5f, 0))).ToArray();
		feelings.GetComponent<NurturingIconHandler>().ResourceHelperPrefab = Prefab("ResourceHelper", FillResourceHelper);
		GameObject feedback = Layout.AddChild(ui, "ArtistFeedback");
		ArtistFeedbackManager artist = feedback.AddComponent<ArtistFeedbackManager>();
		artist.mFPSLabel = Add<UILabel>(feedback, "FPS");
		artist.mCurrentQualitySettings = Add<UILabel>(feedback, "Quality");
		artist.UpArrow = Add<UISprite>(feedback, "Up");
		artist.DownArrow = Add<UISprite>(feedback, "Down");
		Layout.OnClick(artist.UpArrow.gameObject, artist.UpQualityButtonPressed);
		Layout.OnClick(artist.DownArrow.gameObject, artist.DownQualityButtonPressed);
		// The developer's control stepper: the scheme's name, and arrows to the next preset and the one before.
		PlayerManager players = Add<PlayerManager>(managers, "PlayerManager");
		players.CurrentControlLabel = Add<UILabel>(ui, "CurrentControlLabel");
		Layout.OnClick(Layout.AddChild(players.CurrentControlLabel.gameObject, "Up"), players.IncrementControlPreset);
		Layout.OnClick(Layout.AddChild(players.CurrentControlLabel.gameObject, "Down"), players.DecrementControlPreset);
	}

	// A prefab the level refers to: the start fills it as it does one that the game loads by name.
	static GameObject Prefab(string name, System.Action<GameObject> fill)
	{
		Engine.Prefabs[name] = fill;
		return (GameObject)Resources.Load(name);
	}

	static void FillSoundUnit(GameObject unit)
	{
		unit.AddComponent<AudioSource>().clip = new AudioClip { name = "Click", length = 0.5f };
		unit.AddComponent<SoundUnit>();
	}
}
