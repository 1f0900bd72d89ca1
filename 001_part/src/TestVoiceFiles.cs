using UnityEngine;
using System.IO;

/// <summary>
/// Checks that the copied voice tree in persistentDataPath holds everything found in
/// StreamingAssets.
/// </summary>
public class TestVoiceFiles
{
	public bool Execute()
	{
		// FOR TEST
		DirectoryAttributes voiceDirectoryAttributes = new DirectoryAttributes();
		voiceDirectoryAttributes.ScanInRecursively(Application.streamingAssetsPath + "/", "hqm-ref-USEnglish-Ella-22khz");
		
		string targetDirectoryPathAndName = Path.Combine(Application.persistentDataPath, "hqm-ref-USEnglish-Ella-22khz");
		return voiceDirectoryAttributes.TestExistenceRecursively(targetDirectoryPathAndName);
	}
}
