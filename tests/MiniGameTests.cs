using System.Linq;
using UnityEngine;
using Xunit;

public class MiniGameTests : EngineTest
{
	// The count of an interaction achievement of the profile.
	static int Count(string key)
	{
		return AchievementManager.Get.mInteractionAssetAchievementEvents.First(e => e.EventName == key).AchieveCount;
	}

	// The player put at a place facing north, then a finger on the pad's icon slid up and held for the frames.
	static void Drive(DinoBehavior player, Vector3 from, int frames)
	{
		player.WarpNavMeshAgentPosition(from);
		player.SetRotation(Quaternion.identity);
		Vector2 pad = CameraManager.Get().UICamera.WorldToScreenPoint(GameObject.Find("ControlIcon").transform.position);
		Finger(pad, TouchPhase.Began);
		for (int i = 0; i < frames; i++)
		{
			Finger(pad + new Vector2(0, 100), TouchPhase.Moved);
		}
		Finger(pad + new Vector2(0, 100), TouchPhase.Ended);
		Input.touches = new Touch[0];
	}

	static void Finger(Vector2 position, TouchPhase phase)
	{
		Input.touches = new[] { new Touch { fingerId = 0, position = position, phase = phase, tapCount = 1 } };
		Engine.RunFrame();
	}

	[Fact]
	public void BoulderKnocksEveryPinDownForAStrikeAndComesBackAsTheLavaBall()
	{
		DinoBehavior player = StartGame();
		GameObject lane = GameObject.Find("BowlingLane");
		BowlingCube[] pins = lane.GetComponentsInChildren<BowlingCube>();
		GameObject ball = GameObject.Find("BowlingBall");
		Vector3 ballStart = ball.transform.position;

		// Walked into the boulder, the player launches it down the lane: it counts, locks the controls and hides
		// the HUD; the lane's camera follows it, and each pin it meets falls into the water.
		Drive(player, GameObject.Find("RespawnPosition").transform.position, 45);
		Assert.Equal(1, Count("eBoulderBall"));
		Assert.True(ControlSystem.IsControlLocked);
		RunSeconds(3);
		Assert.True(GameObject.Find("RockCamera").camera.enabled);
		Assert.All(pins, pin => Assert.True(pin.KnockedDown));
		Assert.True(BowlingMessageHandler.Get.StrikeTweenRoot.activeSelf);
		Assert.Equal(TextManager.Get.RequestText("WORD_STRIKE"), BowlingMessageHandler.Get.Heading.text);

		// The boulder's splash resets the lane: the pins stand again, the player is back at the respawn point, and
		// the lava ball flies in with its camera, lands, fades and gives the boulder back, which counts the strike.
		RunSeconds(2);
		Assert.All(pins, pin => Assert.False(pin.KnockedDown));
		Assert.False(ball.activeSelf);
		Assert.Equal(ballStart, ball.transform.position);
		Assert.True(GameObject.Find("LavaBallCamera").activeSelf);
		Assert.Equal(0, Count("eStrike"));
		RunSeconds(8);
		Assert.True(ball.activeSelf);
		Assert.False(GameObject.Find("LavaBall").renderer.enabled);
		Assert.Equal(1, Count("eStrike"));
		Assert.False(ControlSystem.IsControlLocked);
		Assert.Equal(MenuManager.MenuType.ExplorationUI, MenuManager.Get.ActiveMenuType);
		Assert.False(BowlingMessageHandler.Get.StrikeTweenRoot.activeSelf);
		Assert.Empty(Engine.Exceptions);
	}
}
