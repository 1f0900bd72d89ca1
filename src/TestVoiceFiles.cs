using UnityEngine;
using System.IO;

/// <summary>
/// Checks that the copied voice tree in persistentDataPath holds everything the bundled manifest
/// lists, the manifest CopyVoiceFiles copies from.
/// </summary>
public class TestVoiceFiles
{
	public bool Execute()
	{
		DirectoryAttributes voiceDirectoryAttributes = Serialization.DeserialiseFromTextAsset<DirectoryAttributes>(Resources.Load("XML/" + FileNames.VOICE_DIRECTORY_ATTRIBUTES) as TextAsset);
		
		string targetDirectoryPathAndName = Path.Combine(Application.persistentDataPath, "hqm-ref-USEnglish-Ella-22khz");
		return voiceDirectoryAttributes != null && voiceDirectoryAttributes.TestExistenceRecursively(targetDirectoryPathAndName);
	}
}
