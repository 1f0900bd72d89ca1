using System.Linq;
using System.Reflection;
using UnityEngine;
using Xunit;

public class PaddockTests : EngineTest
{
	static int Count(string interaction)
	{
		return AchievementManager.Get.mInteractionAssetAchievementEvents.Find(e => e.EventName == interaction).AchieveCount;
	}

	// One finger on the screen at a pixel, in the given phase, for the next frame; lifted, it leaves the screen.
	// The point-cloud recognizer's message for a gesture it recognised.
	static void Gesture(string template)
	{
		GameObject.Find("PointCloudGestures").SendMessage("OnCustomGesture", new PointCloudGesture { RecognizedTemplate = new PointCloudGestureTemplate { name = template } });
		Engine.RunFrame();
	}

	[Fact]
	public void CuddleCornerTurnsTheCameraOnThePlayerGesturesPlayTricksAndATapDelightsThePaddockDinosaur()
	{
		DinoBehavior player = StartGame();
		Animator animator = player.GetComponent<Animator>();
		Click("ExplorationUI/CuddleCornerButton");
		Assert.Equal(MenuManager.MenuType.PaddockUI, MenuManager.Get.ActiveMenuType);
		Assert.Equal(CameraMode.Paddock, CameraManager.Get().GetCameraMode());
		Transform camera = CameraManager.MainCamera.transform;
		Assert.Equal(player.transform.position + new Vector3(3, 1, 2), camera.position);
		Assert.True(Vector3.Dot(camera.forward, (player.transform.position - camera.position).normalized) > 0.99f);
		Assert.Equal("Shake it!", GameObject.Find("HintName").GetComponent<UILabel>().text);

		// A finger drawing to the right makes the balance trick lean right and the roll go left; to the left, the other ways.
		string Trick(string template, float towards)
		{
			Finger(new Vector2(400, 300), TouchPhase.Began);
			Finger(new Vector2(400 + towards, 300), TouchPhase.Moved);
			Gesture(template);
			Finger(new Vector2(400 + towards, 300), TouchPhase.Ended);
			string shown = new[] { "BalanceLeft", "BalanceRight", "RollLeft", "RollRight", "Nope", "Petting", "Sneeze" }
				.FirstOrDefault(state => animator.GetCurrentAnimatorStateInfo(0).IsName(state));
			RunSeconds(1.5f);
			return shown;
		}
		Assert.Equal("BalanceRight", Trick("Balance", 100));
		Assert.Null(GameObject.Find("HintName"));
		Assert.Equal("BalanceLeft", Trick("Balance", -100));
		Assert.Equal("RollLeft", Trick("Roll", 100));
		Assert.Equal("RollRight", Trick("Roll", -100));
		Assert.Equal("Nope", Trick("Nope", 0));
		Assert.Equal("Sneeze", Trick("Sneeze", 0));
		Assert.Equal("Petting", Trick("Petting", 0));
		Assert.Equal(7, Count("ePetting"));

		// The paddock dinosaur, tapped where the paddock camera sees it, goes to its achieve state.
		DinoPaddockBehavior pet = GameObject.Find("PaddockCerasinops").GetComponent<DinoPaddockBehavior>();
		object State() => typeof(StateMachine).GetField("mCurrentState", BindingFlags.NonPublic | BindingFlags.Instance).GetValue(pet.StateMachine);
		Assert.Same(DinoPaddockIdleState.Get, State());
		Vector2 seen = GameObject.Find("PaddockCamera").camera.WorldToScreenPoint(pet.transform.position);
		Finger(seen + new Vector2(0, 200), TouchPhase.Began);
		Finger(seen + new Vector2(0, 200), TouchPhase.Ended);
		RunFrames(2);
		Assert.Same(DinoPaddockIdleState.Get, State());
		Finger(seen, TouchPhase.Began);
		Finger(seen, TouchPhase.Ended);
		RunFrames(2);
		Assert.Same(DinoPaddockAchieveState.Get, State());
		// The paddock's buttons ask it to eat, drink and sleep.
		Click("PaddockUI/Eat");
		Click("PaddockUI/Drink");
		Click("PaddockUI/Sleep");
		Assert.True(pet.Eat && pet.Drink && pet.Sleep);

		Click("PaddockUI/BackButton");
		Assert.Equal(GameManager.PlayModeType.Exploration, GameManager.Get().CurrentPlayModeType);
		Assert.Equal(CameraManager.Get().DefaultCameraMode, CameraManager.Get().GetCameraMode());
		Assert.Empty(Engine.Exceptions);
	}

	[Fact]
	public void BerryBlasterGivesFreeBerriesOncePaintsWithSprayAndDropAndEditsTheDecal()
	{
		DinoBehavior player = StartGame();
		Material Body(int slot) => player.transform.FindChild("cerasinops_body").renderer.materials[slot];
		Click("ExplorationUI/BerryBlasterButton");
		Assert.Equal(CameraMode.Paddock, CameraManager.Get().GetCameraMode());
		Assert.True(PaddockDinoPaintManager.Get.PaintModeActive);
		Transform guns = GameObject.Find("Guns").transform;
		int Shots(BerryColor colour) => guns.FindChild(colour.ToString()).GetComponent<PaintSprayGun>().NoOfShotsAvailable;
		Assert.Equal(new[] { 2, 2, 0, 2 }, new[] { Shots(BerryColor.BLUE), Shots(BerryColor.GREEN), Shots(BerryColor.PINK), Shots(BerryColor.RED) });

		// A shot of the red gun paints the body red as its spray lands, and uses up a berry.
		Click("Guns/RED");
		Assert.Equal(1, Shots(BerryColor.RED));
		RunSeconds(1);
		Assert.Equal(GameManager.Get().BerryColors[BerryColor.RED], Body(1).color);
		Assert.Equal(1, Count("ePaint"));
		Click("PaintPanel/ResetPaint");
		Assert.Equal(Color.white, Body(1).color);

		// The arrows beside the guns and the decals step to the next and back.
		foreach ((string arrows, UICenterOnChild centre) list in new[] { ("GunArrows", guns.GetComponent<UICenterOnChild>()), ("DecalArrows", GameObject.Find("DecalItems").GetComponent<UICenterOnChild>()) })
		{
			GameObject centred = list.centre.centeredObject;
			Click(list.arrows + "/Next");
			Assert.NotSame(centred, list.centre.centeredObject);
			Click(list.arrows + "/Previous");
			Assert.Same(centred, list.centre.centeredObject);
		}

		// The berry, dragged onto the dinosaur and let go there, paints it its colour.
		Finger(CameraManager.MainCamera.WorldToScreenPoint(player.transform.position), TouchPhase.Moved);
		GameObject.Find("Berry").SendMessage("OnDragEnd");
		Assert.Equal(GameManager.Get().BerryColors[BerryColor.PURPLE], Body(1).color);
		Assert.Equal(2, Count("ePaint"));
		Finger(CameraManager.MainCamera.WorldToScreenPoint(player.transform.position), TouchPhase.Ended);
		// Let go on the ground beside it, it paints nothing and leaves the ground be.
		Vector2 beside = CameraManager.MainCamera.WorldToScreenPoint(player.transform.position + new Vector3(1.5f, 0, -1));
		Finger(beside, TouchPhase.Moved);
		GameObject.Find("Berry").SendMessage("OnDragEnd");
		Finger(beside, TouchPhase.Ended);
		Assert.NotNull(GameObject.Find("GameRoot/Ground"));

		// A decal from the list goes on at the size last set, takes a swatch's colour, is resized by the slider and
		// comes off with reset, which also washes the paint off.
		Transform decals = GameObject.Find("DecalItems").transform;
		Assert.Equal(3, decals.childCount);
		Click("DecalItems/Decal_11");
		Assert.Equal(decals.FindChild("Decal_11").GetComponentInChildren<UISprite>().spriteName, Body(0).mainTexture.name);
		Assert.Equal(new Vector2(20, 20), Body(0).mainTextureScale);
		Assert.Equal(1, Count("eDecal"));
		Click("Decals/Red");
		Assert.Equal(Color.red, Body(0).color);
		GameObject.Find("Decals/Size").GetComponent<UISlider>().value = 0.8f;
		Assert.Equal(4.8f, Body(0).mainTextureScale.x, 3);
		Click("Decals/Reset");
		RunFrames(1);
		Assert.True(Body(0) == null);
		Assert.Equal(Color.white, Body(1).color);

		// Back in the paint panel after petting, the guns hold what is left: the free berries are not given again.
		Click("PaddockUI/BackButton");
		Click("ExplorationUI/CuddleCornerButton");
		Click("PaddockUI/BackButton");
		Click("ExplorationUI/BerryBlasterButton");
		Assert.Equal(new[] { 2, 2, 0, 1 }, new[] { Shots(BerryColor.BLUE), Shots(BerryColor.GREEN), Shots(BerryColor.PINK), Shots(BerryColor.RED) });
		Assert.Empty(Engine.Exceptions);
	}
}
