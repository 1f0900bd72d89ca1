/*
 * Checks how the game's save moves through a run. A first boot builds the default game data and
 * rules without writing a save. Engine.Reset ends the run and writes the save, and a second boot
 * loads it. The clear flag deletes an existing save before loading.
 */
using System.IO;
using UnityEngine;
using Xunit;

public class BootTests : EngineTest
{
	string SaveFile
	{
		get { return Path.Combine(mDataPath, "SaveGame.xml"); }
	}

	[Fact]
	public void FirstRunCreatesGameDataAndRulesAndSavesOnExitAndSecondRunReadsTheSave()
	{
		BootScene.Create();
		RunFrames(1);
		GameManager game = GameManager.Get();
		Assert.Equal("1.0.0", game.GameData.VersionNumber);
		Assert.Equal(4, game.GameRules.NUMBER_OF_MAXIMUM_USER_PROFILES_POSSIBLE);
		Assert.Equal(new[] { BerryColor.BLUE, BerryColor.GREEN, BerryColor.RED }, game.GameRules.INITIAL_FREE_BERRY_COLORS);
		Assert.Equal(new Color(0.2f, 0.4f, 1.0f, 1.0f), game.BerryColors[BerryColor.BLUE]);
		// At this point the defaults exist only in memory.
		Assert.False(File.Exists(SaveFile));

		// A save made by an older version: the next run must read it rather than start afresh.
		game.GameData.VersionNumber = "0.9.0";
		// Ending the run writes the save, holding the changed version.
		Engine.Reset();
		Assert.Contains("<VersionNumber>0.9.0</VersionNumber>", File.ReadAllText(SaveFile));

		BootScene.Create();
		RunFrames(1);
		// The manager is a fresh one, so 0.9.0 can only have come from the file.
		Assert.NotSame(game, GameManager.Get());
		Assert.Equal("0.9.0", GameManager.Get().GameData.VersionNumber);
	}

	// The inspector's clear flag deletes the save before loading.
	[Fact]
	public void ClearGameDataFlagStartsAfreshFromAnExistingSave()
	{
		Directory.CreateDirectory(mDataPath);
		File.WriteAllText(SaveFile, "<GameData><VersionNumber>0.9.0</VersionNumber></GameData>");
		GameObject managers = new GameObject("Managers");
		// The object stays inactive so that the flag is set before activation starts the manager.
		managers.SetActive(false);
		GameManager game = managers.AddComponent<GameManager>();
		game.mClearGameData = true;
		managers.SetActive(true);

		Assert.False(File.Exists(SaveFile));
		Assert.Equal("1.0.0", game.GameData.VersionNumber);
	}
}
