/*
 * Checks the log file the game writes under the test's persistent data folder. In a debug build it
 * gets the start-up lines and the messages whose filter the resource config enables. In a release
 * build it gets none of them. Each test starts logging through the boot scene or a bare
 * GameManager, logs through DebugUtils, runs a frame and reads the whole file.
 */
using System.IO;
using UnityEngine;
using Xunit;

public class DebugLogTests : EngineTest
{
	/// <summary>
	/// This is a field initializer, so it reads the path before EngineTest's constructor runs
	/// Engine.Reset. Dispose puts the path back after the third test has pointed it into the data
	/// folder that base.Dispose deletes.
	/// </summary>
	readonly string mResourcesPath = Engine.ResourcesPath;

	string LogFile
	{
		get { return Path.Combine(mDataPath, "CalletorLogFile.xml"); }
	}

	public override void Dispose()
	{
		base.Dispose();
		Engine.ResourcesPath = mResourcesPath;
	}

	[Fact]
	public void DebugBuildWritesTheLogFilteredAsCalletorConfigSays()
	{
		Engine.IsDebugBuild = true;
		BootScene.Create();
		RunFrames(1);
		DebugUtils.LogMessage(MessageFilter.Game, "game {0}", "message");
		DebugUtils.LogMessage(MessageFilter.Gui, "gui message");
		DebugUtils.LogMessage(MessageFilter.None, "none message");
		RunFrames(1);

		string log = File.ReadAllText(LogFile);
		Assert.Contains("DebugUtils.Initialise: filter = ", log);
		Assert.Contains("GameManger.LoadGame - Creating new GameData", log);
		// The "game {0}" message was formatted with "message", and the log writes it after " : ".
		Assert.Contains(" : game message", log);
		Assert.DoesNotContain("gui message", log);
		Assert.DoesNotContain("none message", log);
	}

	[Fact]
	public void ReleaseBuildLeavesTheLogEmpty()
	{
		BootScene.Create();
		RunFrames(1);
		DebugUtils.LogMessage("release message");
		DebugUtils.LogMessage(MessageFilter.Game, "release game message");
		RunFrames(1);

		// File.ReadAllText throws when the file is missing, so even the release build has to
		// create the log, only without entries.
		string log = File.ReadAllText(LogFile);
		Assert.DoesNotContain("release", log);
		Assert.DoesNotContain("DebugUtils.Initialise", log);
	}

	// A config that enables None silences every filtered message, whatever else it enables; without a config
	// no filter is on. Messages without a filter are still written.
	[Fact]
	public void NoneInTheConfigOrNoConfigLetsNoFilteredMessageThrough()
	{
		Engine.IsDebugBuild = true;
		Engine.ResourcesPath = Path.Combine(mDataPath, "Resources");
		Directory.CreateDirectory(Engine.ResourcesPath);
		File.WriteAllText(Path.Combine(Engine.ResourcesPath, "CalletorConfig.xml"), "<DebugConfig><NamedFilters>"
			+ "<NamedFilter><Filter>Game</Filter><Enabled>true</Enabled></NamedFilter>"
			+ "<NamedFilter><Filter>None</Filter><Enabled>true</Enabled></NamedFilter>"
			+ "</NamedFilters></DebugConfig>");
		// There is no boot scene here: a GameManager on an object named Managers is enough to read
		// the config and write the filter line.
		new GameObject("Managers").AddComponent<GameManager>();
		DebugUtils.LogMessage(MessageFilter.Game, "silenced by None");
		DebugUtils.LogMessage("unfiltered with None");
		RunFrames(1);
		string log = File.ReadAllText(LogFile);
		Assert.Contains("filter = None", log);
		Assert.DoesNotContain("silenced by None", log);
		Assert.Contains("unfiltered with None", log);

		File.Delete(Path.Combine(Engine.ResourcesPath, "CalletorConfig.xml"));
		Engine.Reset();
		new GameObject("Managers").AddComponent<GameManager>();
		DebugUtils.LogMessage(MessageFilter.Game, "silenced without config");
		DebugUtils.LogMessage("unfiltered without config");
		RunFrames(1);
		log = File.ReadAllText(LogFile);
		Assert.Contains("filter = None", log);
		Assert.DoesNotContain("silenced without config", log);
		Assert.Contains("unfiltered without config", log);
	}
}
