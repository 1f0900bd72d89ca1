// The start: it does the engine's part. It creates the boot scene's objects with the game's own classes and runs
// frames until the front end's level has loaded, printing the game's log and, at the end, the menu showing. Settings: see README.
using System;
using UnityEngine;

static class Program
{
	static int Main(string[] args)
	{
		int frames = args.Length > 0 ? int.Parse(args[0]) : 30 * 20;
		// A development build, so that the game's own log shows, unless ENGINE_DEBUG_BUILD says otherwise.
		Engine.IsDebugBuild = Environment.GetEnvironmentVariable("ENGINE_DEBUG_BUILD") != "0";
		BootScene.Create();
		int loadedAt = -1;
		for (int i = 0; i < frames && !Engine.QuitRequested; i++)
		{
			Engine.RunFrame();
			if (loadedAt < 0 && Application.loadedLevelName == "DinoFrontEnd")
			{
				loadedAt = i;
				frames = Math.Min(frames, i + 30);
			}
		}
		Console.WriteLine(loadedAt >= 0 ? "Front end loaded at frame " + loadedAt + "." : "Front end not loaded after " + frames + " frames.");
		if (MenuManager.Get != null)
		{
			Console.WriteLine("Showing menu: " + MenuManager.Get.ActiveMenuType);
		}
		return loadedAt >= 0 ? 0 : 1;
	}
}
