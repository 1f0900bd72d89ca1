using System;
using System.IO;
using UnityEngine;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

/// <summary>
/// Each test starts from an empty scene, at time zero, with persistent data in a folder of its own.
/// </summary>
public abstract class EngineTest : IDisposable
{
	protected readonly string mDataPath = Path.Combine(Path.GetTempPath(), "game-tests-" + Guid.NewGuid().ToString("N"));

	protected EngineTest()
	{
		Engine.Reset();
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
