// The game level's play-and-progress parts (see GameLevel.cs): the footprint guide a tap on the need icon sends to
// a resource, the need sliders, the mother to run to, a carcass, the interaction hints; a meadow and a river that
// count as terrain and river, a stalagmite whose find unlocks a hidden fossil, fossils and a quartz to pick up, a
// rock that breaks into a fossil with the fossil manager's prefabs; the clip events play rests on; the collections
// and awards screens; the follow-the-leader manager and the state machines' manager. Positions are on the flat
// ground of GameLevel.World.cs; art is blank placeholders.
using System.Collections.Generic;
using System.Linq;
using UnityEngine;

public static partial class GameLevel
{
	// Where the finds lie: ahead of the Apatosaurus' start the meadow, the stalagmite, the fossil it hides and two
	// more; ahead of the Spinosaurus' the rock and the quartz. The Cerasinops' mother stands by the adult, and a
	// carcass lies on the way from the Cerasinops' start to the grass.
	public static readonly Vector3 MeadowAt = StartOf(PlayerManager.DinosaurType.Apatosaurus) + new Vector3(0, 0, 8);
	public static readonly Vector3 StalagmiteAt = StartOf(PlayerManager.DinosaurType.Apatosaurus) + new Vector3(0, 0, 14);
	public static readonly Vector3 HiddenFossilAt = StartOf(PlayerManager.DinosaurType.Apatosaurus) + new Vector3(0, 0, 18);
	public static readonly Vector3 FossilRockAt = StartOf(PlayerManager.DinosaurType.Spinosaurus) + new Vector3(0, 0, 10);
	public static readonly Vector3 QuartzAt = StartOf(PlayerManager.DinosaurType.Spinosaurus) + new Vector3(0, 0, 18);
	public static readonly Vector3 MotherAt = new Vector3(-20, 0, 15);
	public static readonly Vector3 CarcassAt = new Vector3(-15, 0, 1);

	static partial void AddProgress(GameObject world, GameObject ui)
	{
		AddNeeds(world, ui);
		AddFinds(world);
		AddClipEvents(world.transform.FindChild("Cerasinops").GetComponent<Animator>().runtimeAnimatorController);
		AddPhotoPoints(world);
		GameObject menus = ui.transform.FindChild("Menus").gameObject;
		GameObject prefabs = ui.transform.FindChild("Prefabs").gameObject;
		FrontEndLevel.AddCollections(menus, prefabs);
		FrontEndLevel.AddAwards(menus, prefabs);
		DinoTagManager follow = Add<DinoTagManager>(world, "DinoTagManager");
		follow.mDinoBehaviourList = new List<DinoBehavior>();
		// The HUD's button that starts and ends follow-the-leader.
		Layout.OnClick(Layout.AddChild(menus.transform.FindChild("ExplorationUI").gameObject, "FollowTheLeaderButton"), follow.ToggleDinoTag);
		// The state machines' manager lives with the level: nothing takes a machine off its list, so it goes with the
		// dinosaurs and bugs whose machines it runs when the front end comes back.
		Add<StateMachineManager>(world, "StateMachineManager");
	}

	// The clips of the dinosaurs' controller whose events play rests on: a bite of food as the eat clip plays (the
	// food shows its next item, and is finished after the last), the interaction's hit (a prop starts breaking) and
	// its photo.
	static void AddClipEvents(RuntimeAnimatorController controller)
	{
		controller.clips["Base Layer.Eat"] = Clip("Eat", 1, (0.5f, "EatFoodPickUp"));
		controller.clips["Base Layer.Interact"] = Clip("Interact", 1, (0.3f, "OnInteractionAnimBegin"), (0.6f, "OnInteractionAnimEvent"));
	}

	// The points of each dinosaur that the photos of its eating, drinking, love and finds frame.
	static void AddPhotoPoints(GameObject world)
	{
		foreach (PlayerManager.DinosaurType type in Dinosaurs)
		{
			GameObject dino = world.transform.FindChild(type.ToString()).gameObject;
			StorybookCameraTarget targets = dino.AddComponent<StorybookCameraTarget>();
			targets.HeadTarget = At(dino, "Head", dino.transform.position + new Vector3(0, 1, 1)).transform;
			targets.TailTarget = At(dino, "Tail", dino.transform.position + new Vector3(0, 0.5f, -1)).transform;
		}
	}

	static AnimationClip Clip(string name, float length, params (float time, string function)[] events)
	{
		AnimationClip clip = new AnimationClip { name = name, length = length };
		foreach (var evt in events)
		{
			clip.AddEvent(new AnimationEvent { time = evt.time, functionName = evt.function });
		}
		return clip;
	}

	static void AddNeeds(GameObject world, GameObject ui)
	{
		GameObject sliders = Layout.AddChild(ui, "NurturingSliders");
		foreach (PlayerManager.NurturingType need in new[] { PlayerManager.NurturingType.Hunger, PlayerManager.NurturingType.Thirst, PlayerManager.NurturingType.Love, PlayerManager.NurturingType.Tired })
		{
			GameObject slider = Layout.AddChild(sliders, need.ToString());
			slider.AddComponent<UISlider>();
			Add<UISprite>(slider, "Background").width = 200;
			Add<UISprite>(slider, "Threshold");
			Add<UILabel>(slider, "Label");
			slider.AddComponent<NurturingSliderHandler>().NurturingType = need;
		}

		AddPickup(world, "MotherCerasinops", eInteractionType.eMom, MotherAt, "Mom").DinosaurType = PlayerManager.DinosaurType.Cerasinops;
		Pickup carcass = AddPickup(world, "Carcass", eInteractionType.eMeat, CarcassAt, "Meat");
		carcass.gameObject.AddComponent<FoodPickUpHandler>().FoodPickUps = Enumerable.Range(0, 3).Select(i => Layout.AddChild(carcass.gameObject, "Carcass" + i)).ToArray();

		Add<InteractionHintManager>(world, "InteractionHints").mPFXPrefab = Prefab("InteractionHint", hint => hint.AddComponent<ParticleEmitter>());
	}

	// The footprint guide that a tap on the feeling icon (GameLevel.World.cs) sends to a resource: it walks the path
	// there and leaves paw prints from the pool behind it.
	static void FillResourceHelper(GameObject helper)
	{
		helper.AddComponent<NurturingResourceHelper>().CoolDownDuration = 5;
		ShowNavMeshPath path = helper.AddComponent<ShowNavMeshPath>();
		path.fSpeed = 4;
		path.mPath = new List<Vector3>();
		NurturingResourceFootPrintGuide prints = Layout.Add<NurturingResourceFootPrintGuide>(helper, "FootPrints");
		prints.PawPrint = Layout.AddChild(prints.gameObject, "PawPrint");
	}

	static void AddFinds(GameObject world)
	{
		GameObject meadow = Box(world, "Meadow", MeadowAt - new Vector3(0, 0.495f, 0), new Vector3(4, 1, 8), Layer("Terrain"));
		meadow.tag = "Terrain";
		// The river under the boat line (GameLevel.World.cs), which a dinosaur riding the boat counts as reached.
		Box(world, "RiverNorth", new Vector3(-100, -0.5f, 0), new Vector3(8, 1, 124), Layer("RiverFlow"));
		// Its east bank, the terrain the river chapter asks a dinosaur to stand on.
		Box(world, "Riverbank", new Vector3(-92, -0.495f, 0), new Vector3(8, 1, 124), Layer("Terrain")).tag = "Terrain";

		GameObject stalagmite = Box(world, "Stalagmite", StalagmiteAt + new Vector3(0, 1, 0), new Vector3(2, 2, 2));
		stalagmite.collider.isTrigger = true;
		AchievementComponent found = stalagmite.AddComponent<AchievementComponent>();
		found.AchievementID = "eStalagmite";
		found.InteractionAchievement = true;
		found.OnTrigger = true;
		found.ReTriggerLength = 5;

		AddPickup(world, "Quartz", eInteractionType.eMineral, QuartzAt, "Quartz").mInventoryItem.mAchievementKey = "mineral_quartz";
		foreach (var fossil in new[] { (key: "fossil_ammonite", ahead: 22), (key: "fossil_fern", ahead: 26) })
		{
			AddPickup(world, fossil.key, eInteractionType.eFossil, StartOf(PlayerManager.DinosaurType.Apatosaurus) + new Vector3(0, 0, fossil.ahead));
		}

		// The fossil the stalagmite's find shows, with the reveal's camera and sparkles.
		GameObject collectables = Layout.AddChild(world, "AchievementCollectables");
		collectables.AddComponent<AchievementCollectablesManager>();
		GameObject hidden = At(collectables, "StalagmiteFossil", HiddenFossilAt);
		LavaFossilsHandler fossils = hidden.AddComponent<LavaFossilsHandler>();
		fossils.AchievementType = "Stalagmite";
		fossils.CollectibleName = "fossil_trilobite";
		Pickup trilobite = AddPickup(hidden, "Trilobite", eInteractionType.eFossil, HiddenFossilAt);
		trilobite.mInventoryItem.mAchievementKey = "fossil_trilobite";
		trilobite.MustBeTargetted = false;
		fossils.CollectPrefab = trilobite.gameObject;
		fossils.CollectAnimationObject = At(hidden, "Reveal", HiddenFossilAt + new Vector3(0, 3, -5));
		fossils.CollectAnimationObject.AddComponent<Camera>();
		fossils.AnimationObjectParticalEffect = At(hidden, "Sparkles", HiddenFossilAt);

		// A rock that breaks, as the dinosaur's interaction plays, into a fossil from the fossil manager.
		GameObject rock = At(world, "FossilRock", FossilRockAt);
		rock.AddComponent<PickupProp>().PickupSequenceRange = 1.5f;
		Box(rock, "FossilRockTrigger", FossilRockAt, Vector3.one, Layer("NurturingIcons")).collider.isTrigger = true;
		GameObject model = At(rock, "Rock", FossilRockAt);
		model.AddComponent<Animation>().clip = Clip("PickupPropAnim", 1.5f, (0.5f, "SpawnPickup"), (1.5f, "AnimationEnded"));
		PickupPropAnimHandler breaks = model.AddComponent<PickupPropAnimHandler>();
		breaks.PossiblePayoffList = new List<PayoffProperties> { new PayoffProperties { NumberToSpawn = 1, Percentage = 100, SpawnConfig = eSpawnConfig.eFossilManagerSpawn } };
		breaks.HidePickupProp = true;
		breaks.PickupPropToHide = rock;
	}

	// The fossil manager's prefabs: the levitating pickup a fossil rides in, and the fossils, each named
	// "<key>Pickup".
	static void FillFossilManager(FossilPickupManager manager)
	{
		manager.BasicPickupObject = Prefab("LevitatingPickup", pickup =>
		{
			Pickup levitating = pickup.AddComponent<Pickup>();
			levitating.mInventoryItem = new InventoryItem { meInventoryType = eInteractionType.eFossil };
			levitating.MustBeTargetted = false;
			levitating.DeleteSelf = true;
			Box(pickup, "LevitatingTrigger", Vector3.zero, Vector3.one, Layer("NurturingIcons")).collider.isTrigger = true;
		});
		foreach (string fossil in new[] { "Fossil_Ammonite", "Fossil_Trilobite", "Fossil_Fern" })
		{
			manager.FossilList.Add(Prefab(fossil + "Pickup", model => { }));
		}
	}
}
