using UnityEngine;
using Xunit;

public class GameLevelTests : EngineTest
{
	[Fact]
	public void GameLevelLoadsAsDinosaurSelectLoadsItAndRunsClean()
	{
		DinoBehavior player = StartGame();
		Assert.Equal(PlayerManager.DinosaurType.Cerasinops, player.DinosaurType);
		Assert.Same(player.gameObject, PlayerManager.Player);
		// The prefabs the level loads by name: a boat at each station, the pooler's footprints.
		Assert.Equal(GameObject.Find("BoatManager").transform.GetChild(1).position, GameObject.Find("boat_1").transform.position);
		Assert.Equal(10, GameObject.Find("ObjectPooler").transform.childCount);
		RunSeconds(60);
		// No bowling notice came before any bowling.
		Assert.NotEqual("Strike!", MenuManager.Get.ExplorationUI.NotificationQueue.BowlingNotification.Heading.text);
		Assert.Empty(Engine.Exceptions);
	}
}
