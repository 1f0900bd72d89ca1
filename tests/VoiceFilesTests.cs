/*
 * Tests the boot step that copies the StreamingAssets voice folder into the data path and then
 * re-tests the copy. On a first run the copy matches the source byte for byte, with no message and
 * no quit. On later runs a complete copy is left alone, and a missing file triggers a fresh copy.
 * A missing source shows the cannot-copy message, and only pressing OK requests a quit. Dispose
 * restores the StreamingAssets path that was captured at construction.
 */
using System.IO;
using UnityEngine;
using Xunit;

public class VoiceFilesTests : EngineTest
{
	readonly string mStreamingAssets = Engine.StreamingAssetsPath;

	string CopiedFolder
	{
		get { return Path.Combine(mDataPath, FilePaths.VOICE_FOLDER); }
	}

	public override void Dispose()
	{
		base.Dispose();
		Engine.StreamingAssetsPath = mStreamingAssets;
	}

	static MessageBox Box(SceneManager sceneManager)
	{
		return sceneManager.transform.parent.FindChild("MessageBox").GetComponent<MessageBox>();
	}

	[Fact]
	public void FirstRunCopiesTheVoiceFolderAndTheRetestPasses()
	{
		// With no copy present beforehand, this boot counts as a first run.
		Assert.False(Directory.Exists(CopiedFolder));
		SceneManager sceneManager = BootScene.Create();
		RunFrames(2);

		string source = Path.Combine(Engine.StreamingAssetsPath, FilePaths.VOICE_FOLDER);
		string[] files = Directory.GetFiles(source, "*", SearchOption.AllDirectories);
		Assert.NotEmpty(files);
		foreach (string file in files)
		{
			Assert.Equal(File.ReadAllBytes(file), File.ReadAllBytes(Path.Combine(CopiedFolder, Path.GetRelativePath(source, file))));
		}
		Assert.False(Box(sceneManager).gameObject.activeSelf);
		Assert.False(Engine.QuitRequested);
	}

	[Fact]
	public void LaterRunKeepsACompleteCopyAndCopiesAgainWhenAFileIsMissing()
	{
		BootScene.Create();
		RunFrames(1);
		string voice = Path.Combine(CopiedFolder, "voice.ini");
		string words = Path.Combine(CopiedFolder, "lexicon", "words.dat");
		// The edited contents act as a marker: they survive only if a later boot skips the copy.
		File.WriteAllText(voice, "kept");

		Engine.Reset();
		BootScene.Create();
		RunFrames(1);
		Assert.Equal("kept", File.ReadAllText(voice));

		// With one file gone the copy is incomplete, so the next boot copies everything again.
		File.Delete(words);
		Engine.Reset();
		BootScene.Create();
		RunFrames(1);
		Assert.True(File.Exists(words));
		// The recopy also overwrote the marker with the source bytes.
		Assert.Equal(File.ReadAllBytes(Path.Combine(mStreamingAssets, FilePaths.VOICE_FOLDER, "voice.ini")), File.ReadAllBytes(voice));
	}

	// With the StreamingAssets voice folder missing, the copy fails and so does the re-test.
	[Fact]
	public void MissingStreamingAssetsShowsTheCannotCopyMessageAndOkQuits()
	{
		Engine.StreamingAssetsPath = Path.Combine(mDataPath, "NoStreamingAssets");
		SceneManager sceneManager = BootScene.Create();
		RunFrames(2);

		Assert.False(File.Exists(Path.Combine(CopiedFolder, "voice.dat")));
		MessageBox box = Box(sceneManager);
		Assert.True(box.gameObject.activeSelf);
		Assert.Equal(TextManager.Get.RequestText("CANNOT_COPY_VOICE_FILES"), box.MessageTextLabel.text);
		// Showing the message alone does not quit.
		Assert.False(Engine.QuitRequested);
		Click("Managers/MessageBox/OkButton");
		Assert.False(box.gameObject.activeSelf);
		Assert.True(Engine.QuitRequested);
	}
}
