/*
 * Copies the voice files listed in a bundled XML manifest from StreamingAssets into
 * persistentDataPath, mirroring the manifest's directory tree. Execute loads the manifest, then
 * CopyRecursively creates each target directory and starts one coroutine per file on
 * CalletorUtils.Get, so the copies finish over later frames, after Execute has returned. Source
 * paths containing "://" are read through WWW; other paths are read straight from disk.
 */
using System;
using System.Collections.Generic;
using System.Collections;
using System.IO;
using UnityEngine;

public class CopyVoiceFiles
{
	public void Execute()
	{
		DirectoryAttributes voiceAttributes = ReadInVoiceAttributes();
		if (voiceAttributes == null)
		{
			// The assertion has already logged the failure; without a manifest nothing is copied.
			return;
		}
		
		string targetDirectoryPathAndName = Path.Combine(Application.persistentDataPath, voiceAttributes.Name);
		CopyRecursively(voiceAttributes, targetDirectoryPathAndName);
	}
	
	private void SaveVoiceAttributesFile()
	{
		// FOR TEST
		DirectoryAttributes voiceDirectoryAttributes = new DirectoryAttributes();
		// Scans the named folder under StreamingAssets and serialises the tree to
		// persistentDataPath, in the same DirectoryAttributes form that ReadInVoiceAttributes
		// loads from Resources.
		voiceDirectoryAttributes.ScanInRecursively(Application.streamingAssetsPath + "/", "hqm-ref-USEnglish-Ella-22khz");
		
		string pathAndName = Path.Combine(Application.persistentDataPath, FileNames.VOICE_DIRECTORY_ATTRIBUTES + ".xml");
		Serialization.ToFile<DirectoryAttributes>(voiceDirectoryAttributes, pathAndName);		
	}
	
	private DirectoryAttributes ReadInVoiceAttributes()
	{
		string textMiscResource = "XML/" + FileNames.VOICE_DIRECTORY_ATTRIBUTES;
		TextAsset textMisc = Resources.Load(textMiscResource) as TextAsset;		
		DirectoryAttributes voiceDirectoryAttributes = Serialization.DeserialiseFromTextAsset<DirectoryAttributes>(textMisc);
		
		DebugUtils.AssertMessage(voiceDirectoryAttributes != null, "Unable to read in the " + textMiscResource);
		return voiceDirectoryAttributes;
	}
	
	private void CopyRecursively(DirectoryAttributes directoryAttributes, string targetDirectoryPathAndName)
	{
		Directory.CreateDirectory(targetDirectoryPathAndName);
		
		string[] files = directoryAttributes.GetFiles();
		foreach (string file in files)
		{
			// Manifest paths are relative to StreamingAssets, so they are re-rooted there for
			// reading, while the target keeps only the file name.
			string pathAndName = Path.Combine(Application.streamingAssetsPath, file);
			string target = Path.Combine(targetDirectoryPathAndName, Path.GetFileName(file));
			// Each copy runs as its own coroutine; the directory above is created first, before
			// any of them writes.
			CalletorUtils.Get.StartCoroutine(CopyFile(pathAndName, target));	
		}
		
		foreach(DirectoryAttributes subDirectoryAttributes in directoryAttributes.Subdirectories)
		{
			string target = Path.Combine(targetDirectoryPathAndName, subDirectoryAttributes.Name);
			Directory.CreateDirectory(target);
			CopyRecursively(subDirectoryAttributes, target);
		}
	}
	
	private void CopyFiles(string sourceDirectoryPathAndName, string targetDirectoryPathAndName)
	{
		Directory.CreateDirectory(targetDirectoryPathAndName);
		
		string[] files = Directory.GetFiles(sourceDirectoryPathAndName);
		foreach (string file in files)
		{
			string target = Path.Combine(targetDirectoryPathAndName, Path.GetFileName(file));	
			CalletorUtils.Get.StartCoroutine(CopyFile(file, target));	
		}
	}
	
	private IEnumerator CopyFile(string sourcePathAndFileName, string targetPathAndFileName)
	{
		DebugUtils.LogMessage(MessageFilter.System, sourcePathAndFileName + " being copied to " + targetPathAndFileName);

		byte[] bytes;
		if (sourcePathAndFileName.Contains("://"))
		{
            WWW www = new WWW(sourcePathAndFileName);
            // Waits until the download completes; an error is only logged, and the write below
            // still runs.
            yield return www;
			
			if (!string.IsNullOrEmpty(www.error))
			{
				Debug.Log(www.error);
			}
			
            bytes = www.bytes;
		}
		else
		{
			bytes = File.ReadAllBytes(sourcePathAndFileName);
		}
		
		File.WriteAllBytes(targetPathAndFileName, bytes);
	}
	
	private void CopyDirectories(string sourceDirectoryPathAndName, string targetDirectoryPathAndName)
	{
		string[] subdirectories = Directory.GetDirectories(sourceDirectoryPathAndName);
		foreach (string subdirectory in subdirectories)
		{
			string target = Path.Combine(targetDirectoryPathAndName, Path.GetFileName(subdirectory));
			CopyFiles(subdirectory, target);
			CopyDirectories(subdirectory, target);
		}
	}
}
