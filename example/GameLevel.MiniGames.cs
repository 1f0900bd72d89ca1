// The game level's mini-games, each where its code looks for its parts: the lava-boulder bowling lane, the rival's
// chase and the race course, the river boats and their stations, the musical boneyard and the music teacher, the
// scary cave, the volcano with its boulder and catapult, the lava slide and the beehive. They stand apart from the
// world's middle, on the flat ground; sizes are the objects' world sizes. Art is blank placeholders.
using System.Linq;
using UnityEngine;

public static partial class GameLevel
{
	static partial void AddMiniGames(GameObject world, GameObject ui)
	{
		AddBowling(world, ui, new Vector3(100, 0, -100));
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

		Camera rockCamera = SetPieceCamera(lane, "RockCamera", at + new Vector3(6, 4, 6));
		rockCamera.gameObject.AddComponent<LookAtRock>();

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
}
