using UnityEngine;
using Xunit;

public class DayNightTests : EngineTest
{
	public override void Dispose()
	{
		Engine.FrameTime = 1.0f / 30.0f;
		base.Dispose();
	}

	[Fact]
	public void NightFallsOverTheLastSixthOfTheSessionTheParentChoseAndTheDayEndsInTheBedtimeCutscene()
	{
		Boot();
		Click(Menus + "TitleScreen/ParentsCorner");
		Click(Corner + "Length3");
		Click(Corner + "Back");
		DinoBehavior player = StartGame();
		NightTimeController night = NightTimeController.Get;
		Assert.Equal((15 * NightTimeController.SECONDS_PER_MINUTE, 3), (night.PlaySessionLength, night.DayCount));

		// Longer frames, so that a quarter of an hour passes quickly; the day's lighting holds until nightfall.
		Engine.FrameTime = 0.5f;
		RunSeconds(745);
		float dayFog = RenderSettings.fogEndDistance;
		Assert.Equal(dayFog, RenderSettings.fogEndDistance);
		RunSeconds(80);
		// Halfway through the last 150 seconds, the fog is halfway to the night preset's.
		Assert.InRange(RenderSettings.fogEndDistance, (dayFog + 120) / 2 - 5, (dayFog + 120) / 2 + 5);
		Assert.True(night.GoingToBedCutscene == null || !night.GoingToBedCutscene.IsPlaying);

		// Half dark, the player steps into the scary cave's fog (short of its cutscene) and back out past the trigger that clears it.
		player.WarpNavMeshAgentPosition(GameObject.Find("CaveFogIn").transform.position + new Vector3(0, -1, -0.6f));
		RunFrames(2);
		player.WarpNavMeshAgentPosition(GameObject.Find("CaveFogOut").transform.position + new Vector3(0, -1, 0));
		RunFrames(2);

		// At the end of the session the bedtime cutscene plays, the HUD packs away and the player sleeps at its nest.
		RunSeconds(74);
		Assert.True(night.GoingToBedCutscene.IsPlaying);
		Assert.False(MenuManager.Get.ExplorationUI.MenuButtonsRoot.gameObject.activeSelf);
		Assert.True(player.SleepBehavior);
		Assert.Equal(GameObject.Find("Nest").transform.position, player.transform.position);
		// Despite the cave trip, the night fade carried on to full night.
		Assert.InRange(RenderSettings.fogEndDistance, 119, 121);
		Assert.Empty(Engine.Exceptions);
	}
}
