/*
 * Checks that the version number is read from XML/VersionNumber.xml under Engine.ResourcesPath.
 * Booting from a copied Resources folder puts the file's value into both ApplicationSpecific and
 * the game data, while a missing file or an empty string element gives "1.0.0". The tests point
 * Engine.ResourcesPath at folders under mDataPath, so Dispose puts the captured path back after
 * the base cleanup.
 */
using System.IO;
using UnityEngine;
using Xunit;

public class VersionTests : EngineTest
{
	readonly string mResourcesPath = Engine.ResourcesPath;

	public override void Dispose()
	{
		base.Dispose();
		Engine.ResourcesPath = mResourcesPath;
	}

	// A Resources folder of its own, holding the given XML/VersionNumber file, or none for null.
	string ResourcesWithVersion(string folder, string versionXml)
	{
		string path = Path.Combine(mDataPath, folder);
		Directory.CreateDirectory(Path.Combine(path, "XML"));
		if (versionXml != null)
		{
			File.WriteAllText(Path.Combine(path, "XML", "VersionNumber.xml"), versionXml);
		}
		return path;
	}

	[Fact]
	public void BootReadsTheVersionFileAndANewSaveRecordsIt()
	{
		Engine.ResourcesPath = Path.Combine(mDataPath, "Resources");
		// Copies the real Resources tree so that the version file can be overwritten without
		// changing the source folder.
		foreach (string file in Directory.GetFiles(mResourcesPath, "*", SearchOption.AllDirectories))
		{
			string copy = Path.Combine(Engine.ResourcesPath, Path.GetRelativePath(mResourcesPath, file));
			Directory.CreateDirectory(Path.GetDirectoryName(copy));
			File.Copy(file, copy);
		}
		File.WriteAllText(Path.Combine(Engine.ResourcesPath, "XML", "VersionNumber.xml"), "<?xml version=\"1.0\" encoding=\"utf-8\"?>\n<string>2.5.1</string>");

		BootScene.Create();
		RunFrames(1);
		Assert.Equal("2.5.1", ApplicationSpecific.VersionNumber);
		Assert.Equal("2.5.1", GameManager.Get().GameData.VersionNumber);
	}

	[Fact]
	public void MissingOrEmptyVersionFileFallsBackToTheDefault()
	{
		string set = ResourcesWithVersion("Set", "<string>2.5.1</string>");
		foreach (string fallback in new[] { ResourcesWithVersion("Missing", null), ResourcesWithVersion("Empty", "<string />") })
		{
			// Loading "2.5.1" before each fallback shows that the later load replaces the earlier
			// value rather than keeping it.
			Engine.ResourcesPath = set;
			ApplicationSpecific.LoadVersionNumber();
			Assert.Equal("2.5.1", ApplicationSpecific.VersionNumber);
			Engine.ResourcesPath = fallback;
			ApplicationSpecific.LoadVersionNumber();
			Assert.Equal("1.0.0", ApplicationSpecific.VersionNumber);
		}
	}
}
