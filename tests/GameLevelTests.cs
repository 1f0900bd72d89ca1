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
		RunSeconds(60);
		Assert.Empty(Engine.Exceptions);
	}
}
