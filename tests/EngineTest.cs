using System;
using System.IO;
using UnityEngine;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

/// <summary>
/// Each test starts from an empty scene, at time zero, with an empty persistent data folder. The folder is the
/// same for the whole run, since the game keeps some paths in static fields (Purchases.PATH_AND_FILE_NAME).
/// </summary>
public abstract class EngineTest : IDisposable
{
	static readonly string sDataPath = Path.Combine(Path.GetTempPath(), "game-tests-" + Guid.NewGuid().ToString("N"));
	protected readonly string mDataPath = sDataPath;

	protected EngineTest()
	{
		Engine.Reset();
		if (Directory.Exists(mDataPath))
		{
			Directory.Delete(mDataPath, true);
		}
		Engine.PersistentDataPath = mDataPath;
		Engine.IsDebugBuild = false;
	}

	protected static void RunFrames(int count)
	{
		for (int i = 0; i < count; i++)
		{
			Engine.RunFrame();
		}
	}

	protected static void RunSeconds(float seconds)
	{
		RunFrames((int)Math.Ceiling(seconds / Engine.FrameTime));
	}

	public virtual void Dispose()
	{
		Engine.Reset();
		if (Directory.Exists(mDataPath))
		{
			Directory.Delete(mDataPath, true);
		}
	}
}
