// The game level's mini-games, each where its code looks for its parts: the lava-boulder bowling lane, the rival's
// chase and the race course, the boat line's camera triggers, the musical boneyard and the music teacher, the
// scary cave, the volcano with its boulder and catapult, the lava slide and the beehive. They stand apart from the
// world's middle, on the flat ground; sizes are the objects' world sizes. Art is blank placeholders.
using System.Linq;
using UnityEngine;

public static partial class GameLevel
{
	static partial void AddMiniGames(GameObject world, GameObject ui)
	{
		AddBowling(world, ui, new Vector3(100, 0, -100));
		GameObject boneyard = AddBoneyard(world, new Vector3(100, 0, 100));
		AddMusicTeacher(world, ui, new Vector3(-100, 0, 100));
		AddChase(world, ui, new Vector3(-100, 0, -100), boneyard);
		AddBoatCameras(world);
		AddScaryCave(world, new Vector3(150, 0, 0));
		AddVolcano(world, new Vector3(-150, 0, 0));
		AddLavaSlide(world, new Vector3(0, 0, 150));
		AddBeehive(world, new Vector3(50, 0, 150));
	}

	// A trigger box on the given layer.
	static GameObject Trigger(GameObject parent, string name, Vector3 position, Vector3 size, int layer = 0)
	{
		GameObject box = Box(parent, name, position, size, layer);
		box.collider.isTrigger = true;
		return box;
	}

	// The rival's chase: the rival waits by its nest, a prop whose every break leaves an Aggro beside it (gone
	// again after the clean-up time); at three it kicks off the chase on the course, with the Dromiceiomimus as the
	// opponent, a dinosaur no profile has (so never the player), wandering in its paddock. The course's checkpoints
	// (layer BabyDinosaur) boost the player (the first is on the start line); its last one is the finish.
	static void AddChase(GameObject world, GameObject ui, Vector3 at, GameObject boneyard)
	{
		ChaseManager chases = Add<ChaseManager>(world, "ChaseManager");
		chases.mBoneyardTrigger = boneyard;
		GameObject chase = At(world, "RivalChase", at);
		ChaseEvent chaseEvent = chase.AddComponent<ChaseEvent>();
		PlayerManager.DinosaurType rivalType = PlayerManager.DinosaurType.Dromiceiomimus;
		AddPaddock(world, rivalType);
		// It shares the dinosaurs' controller, whose slap clip hits between its two events.
		RuntimeAnimatorController controller = world.transform.FindChild(PlayerManager.DinosaurType.Cerasinops.ToString()).GetComponent<Animator>().runtimeAnimatorController;
		controller.clips["InteractLayer.AIInteract"] = Clip("AIInteract", 1, (0.2f, "OnStartSlap"), (0.6f, "OnStopSlap"));
		AddDinosaur(world, rivalType, world.transform.FindChild("NavTarget").gameObject, controller);
		foreach (string part in new[] { "Area", "Paddock", "" })
		{
			world.transform.FindChild(rivalType + part).position += at + new Vector3(-40, 0, 0) - PaddockOf(rivalType);
		}
		chaseEvent.mOpponent = world.transform.FindChild(rivalType.ToString()).GetComponent<DinoBehavior>();
		chaseEvent.mOpponent.name = "Baby" + rivalType;
		// Its head's collider beside its body's: inside its paddock at the start, it is in it (the first paddock a
		// dinosaur's colliders enter is only its home).
		Trigger(chaseEvent.mOpponent.gameObject, "Head", chaseEvent.mOpponent.transform.position + new Vector3(0, 1, 0.8f), new Vector3(0.6f, 0.6f, 0.6f));

		GameObject nest = At(chase, "RivalNest", at);
		nest.AddComponent<PickupProp>().PickupSequenceRange = 1.5f;
		Clip(nest, "PickupPropAnim", 1.5f, ("SpawnPickup", 0.5f), ("AnimationEnded", 1.5f));
		nest.AddComponent<PickupPropAnimHandler>().PossiblePayoffList = new System.Collections.Generic.List<PayoffProperties>
		{
			new PayoffProperties { NumberToSpawn = 1, Percentage = 100, SpawnConfig = eSpawnConfig.eSpawnAsChild, Prefab = Prefab("Aggro", go => go.AddComponent<Aggro>()) },
		};
		Trigger(nest, "RivalNestTrigger", at, Vector3.one, Layer("NurturingIcons"));
		Caption(nest, "Knocked over a nest", eInteractionType.eNest);
		GameObject rival = At(nest, "Rival", at + new Vector3(3, 0, 0));
		rival.AddComponent<Animator>();
		rival.AddComponent<ChaseDinoAvatar>().mDelayRaceStart = 1;

		GameObject course = At(chase, "ChaseCourse", at + new Vector3(0, 0, 10));
		RaceManager race = course.AddComponent<RaceManager>();
		race.mEventType = EVENT_TYPE.eChase;
		race.mCountdownLength = 3;
		race.mRaceOrigin = At(course, "ChaseOrigin", at + new Vector3(0, 0, 5));
		race.mWaypointManager = course.AddComponent<RaceWaypointManager>();
		for (int i = 0; i < 3; i++)
		{
			Trigger(course, "Checkpoint" + i, at + new Vector3(0, 0, 10 + i * 6), new Vector3(8, 2, 1), Layer("BabyDinosaur")).AddComponent<RaceWaypoint>().FinishPoint = i == 2;
		}
		Add<UILabel>(ui, "RaceCountdown");
		// The chase's camera orbits the player, a little above it and behind.
		ChaseMiniGameCamera camera = ui.transform.FindChild("CameraManager").GetComponent<CameraManager>().ChaseGameCamera;
		camera.TargetOffset = new Vector3(0, 1, 0);
		camera.CameraOffset = new Vector3(0, 3, -8);
	}

	// The musical boneyard: a zone the camera enters, two bones each playing its playlist's loops, one stepping
	// through its own animations, the other through the skeleton's four poses.
	static GameObject AddBoneyard(GameObject world, Vector3 at)
	{
		GameObject zone = Trigger(world, "Boneyard", at + new Vector3(0, 10, 0), new Vector3(40, 30, 40));
		BoneyardMusicTrigger music = zone.AddComponent<BoneyardMusicTrigger>();
		GameObject skeleton = At(world, "BoneyardSkeleton", at + new Vector3(0, 0, 10));
		BoneyardAnimation poses = skeleton.AddComponent<BoneyardAnimation>();
		poses.GroundPosition = skeleton.transform.position;
		poses.HidePosition = skeleton.transform.position - new Vector3(0, 20, 0);
		poses.anim = Enumerable.Range(0, 4).Select(i => Layout.AddChild(skeleton, "Pose" + i)).ToArray();
		foreach (var bone in new[] { (name: "Ribcage", playlist: BoneyardObject.PlaylistType.PlaylistControllerMarimba, impact: BoneyardObject.ImpactType.ImpactRibcage, x: -5f),
			(name: "Log", playlist: BoneyardObject.PlaylistType.PlaylistControllerLog, impact: BoneyardObject.ImpactType.ImpactLog, x: 5f) })
		{
			PlaylistController loops = Add<PlaylistController>(world, bone.playlist.ToString());
			loops.Songs.AddRange(Enumerable.Range(1, 4).Select(i => bone.name + "Loop" + i));
			GameObject go = Trigger(world, bone.name, at + new Vector3(bone.x, 1, 0), new Vector3(2, 2, 2));
			BoneyardObject boneyardObject = go.AddComponent<BoneyardObject>();
			boneyardObject._playlistType = bone.playlist;
			boneyardObject.impactType = bone.impact;
			boneyardObject.FirstClipName = loops.Songs[0];
			boneyardObject.MusicParticles = Enumerable.Range(0, 6).Select(i => Add<ParticleEmitter>(go, "Notes" + i)).ToArray();
			boneyardObject.UsesAnimationHandler = bone.name == "Ribcage";
			if (boneyardObject.UsesAnimationHandler)
			{
				BoneyardAnimationHandler handler = Add<BoneyardAnimationHandler>(go, "Sway");
				handler.Animations = new[] { Clip(handler.gameObject, "RibcageSway", 2) };
				boneyardObject.AnimationHandler = handler;
			}
			music.boneyardObject = boneyardObject;
		}
		return zone;
	}

	// The music teacher's boneyard: a zone the camera enters, the three note bones, and the teacher with the camera
	// that watches its sequence, its notes and its texts.
	static void AddMusicTeacher(GameObject world, GameObject ui, Vector3 at)
	{
		Trigger(world, "MiniBoneyard", at + new Vector3(0, 10, 0), new Vector3(30, 30, 30)).AddComponent<MiniBoneyardTrigger>();
		foreach (var note in new[] { (name: "C", impact: MiniBoneyardObject.ImpactType.NoteC, x: -5f), (name: "E", impact: MiniBoneyardObject.ImpactType.NoteE, x: 0f), (name: "G", impact: MiniBoneyardObject.ImpactType.NoteG, x: 5f) })
		{
			GameObject go = Trigger(world, "Note" + note.name + "Bone", at + new Vector3(note.x, 1, 5), new Vector3(2, 2, 2));
			Add<ParticleEmitter>(go, "Notes");
			MiniBoneyardObject bone = go.AddComponent<MiniBoneyardObject>();
			bone.Note = note.name;
			bone.impactType = note.impact;
		}
		GameObject teacherObject = At(world, "MusicTeacher", at + new Vector3(0, 0, 12));
		SetPieceCamera(teacherObject, "BugCam", at + new Vector3(0, 3, 6)).enabled = true;
		MusicTeacher teacher = teacherObject.AddComponent<MusicTeacher>();
		teacher.TimeBetweenNotes = 1;
		teacher.mNoteC = Add<ParticleEmitter>(teacherObject, "NoteC");
		teacher.mNoteE = Add<ParticleEmitter>(teacherObject, "NoteE");
		teacher.mNoteG = Add<ParticleEmitter>(teacherObject, "NoteG");
		GameObject Text(string name)
		{
			GameObject text = Add<UILabel>(ui, name).gameObject;
			text.SetActive(false);
			return text;
		}
		teacher.WinText = Text("MusicWinText");
		teacher.LoseText = Text("MusicLoseText");
		teacher.WinGameText = Text("MusicWinGameText");
	}

	// A body the game pushes about: not kinematic, rotation frozen and gravity off until the game turns them on.
	static Rigidbody Body(GameObject go, float mass, bool kinematic = false)
	{
		Rigidbody body = go.AddComponent<Rigidbody>();
		body.mass = mass;
		body.isKinematic = kinematic;
		body.useGravity = false;
		body.freezeRotation = true;
		return body;
	}

	// A legacy animation with one clip of the given length, which sends the given messages at their times.
	static Animation Clip(GameObject go, string name, float length, params (string message, float time)[] events)
	{
		AnimationClip clip = new AnimationClip { name = name, length = length };
		foreach (var evt in events)
		{
			clip.AddEvent(new AnimationEvent { functionName = evt.message, time = evt.time });
		}
		Animation animation = go.AddComponent<Animation>();
		animation.clip = clip;
		return animation;
	}

	// A camera of a set piece, off until the game turns it on, with its own listener.
	static Camera SetPieceCamera(GameObject parent, string name, Vector3 position)
	{
		Camera camera = At(parent, name, position).AddComponent<Camera>();
		camera.enabled = false;
		camera.gameObject.AddComponent<AudioListener>().enabled = false;
		return camera;
	}

	// The bowling lane runs north: the respawn point, the boulder, the rock formations, a column of pins and the
	// water beyond them. The lane's trigger covers the pins; each pin's top holds the trigger that finds it fallen.
	static void AddBowling(GameObject world, GameObject ui, Vector3 at)
	{
		GameObject lane = Box(world, "BowlingLane", at + new Vector3(0, 1, 14), new Vector3(8, 2, 10));
		lane.collider.isTrigger = true;
		BowlingHandler handler = lane.AddComponent<BowlingHandler>();
		handler.CountdownTime = 15;
		At(lane, "RespawnPosition", at + new Vector3(0, 0, -4));

		GameObject ball = Box(lane, "BowlingBall", at + new Vector3(0, 1, 0), new Vector3(2, 2, 2));
		Body(ball, 800);
		ball.AddComponent<BowlingBall>();
		ball.AddComponent<RockSFX>().isRollingRock = true;

		handler.FormationsGameObject = At(lane, "Formations", at + new Vector3(0, 0, 8));
		for (int i = 0; i < 2; i++)
		{
			GameObject formation = Layout.AddChild(handler.FormationsGameObject, "Formation" + i);
			At(formation, "Rock", at + new Vector3(i == 0 ? -3 : 3, 0, 8)).tag = "Rock";
		}
		GameObject pins = At(lane, "Pins", at + new Vector3(0, 0, 12));
		for (int i = 0; i < 5; i++)
		{
			GameObject pin = Box(pins, "Pin" + i, at + new Vector3(0, 1, 12 + i), new Vector3(0.6f, 2, 0.6f));
			Body(pin, 0.04f, true);
			pin.AddComponent<BowlingCube>();
			Box(pin, "Top", pin.transform.position + new Vector3(0, 0.9f, 0), new Vector3(0.4f, 0.2f, 0.4f)).collider.isTrigger = true;
			pin.transform.GetChild(0).gameObject.AddComponent<KnockPinHandler>();
		}

		SetPieceCamera(lane, "RockCamera", at + new Vector3(6, 4, 6)).gameObject.AddComponent<LookAtRock>();

		// The lava boulder that flies in when the lane resets: its glow is the second material, it lands on its
		// clip's event, and its own camera's flight plays meanwhile.
		GameObject lava = At(lane, "LavaBall", at + new Vector3(0, 1, 0));
		lava.AddComponent<MeshRenderer>().materials = new[] { new Material(Shader.Find("Diffuse")), new Material(Shader.Find("Particles/Additive")) };
		lava.renderer.materials[1].SetColor("_TintColor", new Color(1, 0.5f, 0, 1));
		Clip(lava, "LavaBallFlight", 3, ("RockLanded", 2.5f));
		lava.AddComponent<NavMeshObstacle>();
		lava.AddComponent<BoxCollider>();
		Layout.Add<ParticleEmitter>(lava, "Sparks");
		LavaBowlingBallAnimationHandler lavaHandler = lava.AddComponent<LavaBowlingBallAnimationHandler>();
		lavaHandler.BowlingBall = ball;
		lavaHandler.CameraPosition = At(lane, "LavaBallCamera", at + new Vector3(-6, 6, -6));
		lavaHandler.CameraPosition.AddComponent<Camera>();
		Clip(lavaHandler.CameraPosition, "LavaBallCameraFlight", 8);
		lavaHandler.CameraPosition.SetActive(false);

		GameObject water = Box(world, "BowlingWater", at + new Vector3(0, 1, 24), new Vector3(12, 2, 6));
		water.collider.isTrigger = true;
		water.tag = "Water";
		water.AddComponent<BowlingWaterTrigger>();

		GameObject message = Layout.AddChild(ui, "BowlingMessage");
		BowlingMessageHandler strike = message.AddComponent<BowlingMessageHandler>();
		strike.StrikeTweenRoot = Layout.AddChild(message, "Strike");
		strike.StrikeTweenRoot.AddComponent<UISprite>();
		strike.StrikeTweenRoot.AddComponent<TweenAlpha>().from = 0;
		strike.Heading = Add<UILabel>(strike.StrikeTweenRoot, "Heading");
		strike.Leaves = new[] { Add<TweenScale>(strike.StrikeTweenRoot, "Leaf") };
		strike.IconTween = Add<TweenScale>(strike.StrikeTweenRoot, "Icon");
	}

	// On the boat line's way from its first station to its second, a trigger turns the camera to a sight from the
	// boat, and one by the second station turns it back.
	static void AddBoatCameras(GameObject world)
	{
		Transform line = world.transform.FindChild("BoatManager");
		Vector3 from = line.GetChild(0).position;
		Vector3 to = line.GetChild(1).position;
		GameObject sight = At(world, "RiverSight", Vector3.Lerp(from, to, 0.3f) + new Vector3(20, 2, 0));
		Trigger(world, "BoatCameraSight", Vector3.Lerp(from, to, 0.2f), new Vector3(6, 4, 2)).AddComponent<BoatCameraTrigger>().Target = sight.transform;
		Trigger(world, "BoatCameraReset", Vector3.Lerp(from, to, 0.9f), new Vector3(6, 4, 1)).AddComponent<BoatCameraTrigger>().ResetCamera = true;
	}

	// The scary cave: its mouth is the trigger of its cutscene, which shows the cave through its camera's one take
	// (the camera the cave's photo is taken with) with a kind's model of the visitor and one of its monsters, then
	// puts the visitor back outside. At the mouth the fog starts to thicken towards the cave's centre; a trigger
	// further out clears it.
	static void AddScaryCave(GameObject world, Vector3 at)
	{
		GameObject cave = Trigger(world, "ScaryCave", at + new Vector3(0, 1, 0), new Vector3(4, 2, 2));
		ScaryCaveHandler models = cave.AddComponent<ScaryCaveHandler>();
		models._dinoMarker = At(cave, "CaveDinos", at + new Vector3(0, 0, 8)).transform;
		foreach (PlayerManager.DinosaurType type in Dinosaurs)
		{
			Layout.AddChild(models._dinoMarker.gameObject, "Cave" + type).AddComponent<DinoID>().DinosaurType = type;
		}
		CutsceneSoundHandler sound = cave.AddComponent<CutsceneSoundHandler>();
		sound.SoundSource = sound.SoundSource2 = models._dinoMarker;
		sound.PlaylistClip = sound.SoundName = "";
		sound.WaitTime = 1;
		ScaryCaveCutsceneHandler cutscene = cave.AddComponent<ScaryCaveCutsceneHandler>();
		cutscene.CurrentCutsceneType = CutsceneHandler.CutsceneType.ScaryCave;
		cutscene.HideGUI = true;
		cutscene.WaitTime = 1;
		cutscene._respawnPosition = At(cave, "CaveRespawn", at + new Vector3(0, 0, -4)).transform;
		GameObject take = Layout.AddChild(cave, "CaveTake");
		take.AddComponent<CutsceneVariation>();
		GameObject shot = At(take, "ScaryCaveCamera", at + new Vector3(0, 2, 4));
		shot.AddComponent<Camera>();
		Clip(shot, "ScaryCaveCamera", 6);
		shot.AddComponent<CutsceneItemHandler>();
		cutscene.AnimationObject = At(cave, "CaveMonsters", at + new Vector3(0, 0, 12));
		cutscene.AnimationObject.AddComponent<Animation>();
		cutscene.CaveMonster1 = Layout.AddChild(cutscene.AnimationObject, "ClubTail");
		cutscene.CaveMonster2 = Layout.AddChild(cutscene.AnimationObject, "Tail1");
		cutscene.CaveMonster3 = Layout.AddChild(cutscene.AnimationObject, "Tail2");
		cutscene.mCaveMonster4 = Add<ParticleSystem>(cutscene.AnimationObject, "Birds");
		cutscene.mCaveMonster5 = Add<ParticleSystem>(cutscene.AnimationObject, "Bats");
		cutscene.CaveMonster6 = Layout.AddChild(cutscene.AnimationObject, "Mouse");

		ScaryCaveCenteroid centre = At(world, "ScaryCaveCentroid", at + new Vector3(0, 0, 2)).AddComponent<ScaryCaveCenteroid>();
		centre.MinimumDistance = 1;
		centre.MaximumDistance = 6;
		Trigger(world, "CaveFogIn", at + new Vector3(0, 1, -1), new Vector3(4, 2, 1)).AddComponent<CaveFogTrigger>().ActivateFog = true;
		Trigger(world, "CaveFogOut", at + new Vector3(0, 1, -6), new Vector3(4, 2, 1)).AddComponent<CaveFogTrigger>();
	}

	// The volcano: a boulder on its slope (held 20 units up in the volcano's frame, the height below which the
	// volcano's camera follows a fallen boulder) that a dinosaur pushes into the crater; the crater (a trigger of
	// the volcano's own body) then fires the lava ball from the catapult, seen through the volcano's camera.
	static void AddVolcano(GameObject world, Vector3 at)
	{
		GameObject volcano = At(world, "Volcano", at);
		Body(volcano, 1, true);
		Trigger(volcano, "Crater", at + new Vector3(0, 1, 8), new Vector3(4, 2, 4));
		GameObject catapult = At(volcano, "Catapult", at + new Vector3(0, 0, 8));
		Clip(catapult, "CatapultLaunch", 3);
		GameObject slope = At(volcano, "Slope", at - new Vector3(0, 20, 0));
		GameObject boulder = Box(slope, "VolcanoBoulder", at + new Vector3(0, 1, 0), new Vector3(2, 2, 2));
		boulder.AddComponent<MeshRenderer>();
		Body(boulder, 200);
		boulder.AddComponent<VolcanoBallHandler>();
		SetPieceCamera(volcano, "VolcanoCamera", at + new Vector3(8, 6, 8)).gameObject.AddComponent<LookAtRock>();
		VolcanoCatapultHandler handler = volcano.AddComponent<VolcanoCatapultHandler>();
		handler.LavaBall = At(catapult, "LavaBall", at + new Vector3(0, 2, 8)).transform;
		handler.PlayerSpawnTransform = At(volcano, "VolcanoSpawn", at + new Vector3(0, 0, -6)).transform;
	}

	// The lava slide: its top is the trigger, its clip carries the slider down while the slide's camera watches,
	// and the dinosaur is put at its foot.
	static void AddLavaSlide(GameObject world, Vector3 at)
	{
		GameObject slide = Trigger(world, "LavaSlide", at + new Vector3(0, 1, 0), new Vector3(2, 2, 2));
		Clip(slide, "LavaSlideRide", 4);
		GameObject camera = At(slide, "SlideCamera", at + new Vector3(4, 4, 0));
		camera.AddComponent<Camera>();
		camera.AddComponent<AudioListener>().enabled = false;
		SlideHandler handler = slide.AddComponent<SlideHandler>();
		handler.SlideEndTransform = At(slide, "SlideEnd", at + new Vector3(0, 0, 20)).transform;
		handler.AchievementID = "eLavaSlide";
		handler.PlayMusicSting = true;
	}

	// The beehive: a prop whose break lets the bee swarm (a prefab it spawns) out in front of it.
	static void AddBeehive(GameObject world, Vector3 at)
	{
		GameObject hive = At(world, "Beehive", at);
		hive.AddComponent<PickupProp>().PickupSequenceRange = 1.5f;
		Clip(hive, "PickupPropAnim", 1.5f, ("SpawnPickup", 0.4f), ("AnimationEnded", 1.5f));
		hive.AddComponent<PickupPropAnimHandler>().PossiblePayoffList = new System.Collections.Generic.List<PayoffProperties>
		{
			new PayoffProperties { NumberToSpawn = 1, Percentage = 100, SpawnConfig = eSpawnConfig.eOrigin, FixedOffset = new Vector3(0, 1.5f, -2), Prefab = Prefab("BeeSwarm", go => go.AddComponent<BeeBehavior>()) },
		};
		Trigger(hive, "BeehiveTrigger", at, Vector3.one, Layer("NurturingIcons"));
		Caption(hive, "Broke open a beehive", eInteractionType.eBeeSwarm);
	}

	// The caption and filing of the photo a prop's break takes (DinoBehavior.OnInteractionAnimEvent).
	static void Caption(GameObject prop, string caption, eInteractionType item)
	{
		StorybookTextData text = prop.AddComponent<StorybookTextData>();
		text.StorybookEvent = eStorybookEvent.eInteract;
		text.StorybookItem = item;
		text.TextIndex = caption;
	}
}
