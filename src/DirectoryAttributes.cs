/*
 * Describes a directory tree as serialisable data: each node holds its name, its path relative to
 * StreamingAssets, its files and its subdirectories. ScanInRecursively builds the tree from disk,
 * GetFiles lists one node's file paths for copying, and TestExistenceRecursively checks that a
 * target tree holds every listed file name and subdirectory.
 */
using System;
using System.Collections.Generic;
using System.IO;

public class DirectoryAttributes
{
	public string Name;
	public string PathFromStreamedAssets;

	public List<DirectoryAttributes> Subdirectories = new List<DirectoryAttributes>();
	public List<FileAttributes> Files = new List<FileAttributes>();
		
	public DirectoryAttributes()
	{}
	
	public bool ScanInRecursively(string fullPath, string name)
	{
		// TrimPath cuts through the last "StreamingAssets/", ignoring case, and returns paths
		// without it unchanged; e.g. ".../Assets/StreamingAssets/" becomes "", so the root's path
		// is empty.
		PathFromStreamedAssets = TrimPath(fullPath, "StreamingAssets/");
		Name = name;
		
		string pathAndName = Path.Combine(fullPath, name);
		if (!Directory.Exists(pathAndName))
		{
			// Name and path are already set even when the folder is missing.
			return false;
		}
		
		ScanFiles(pathAndName);
		ScanDirectories(pathAndName);	
		
		return true;
	}
	
	public bool TestExistenceRecursively(string targetDirectoryPathAndName)
	{
		if (!Directory.Exists(targetDirectoryPathAndName))
		{
			return false;
		}
	
		if (!TestExistenceOfFiles(targetDirectoryPathAndName))
		{
			return false;	
		}
		
		if (!TextExistenceOfDirectories(targetDirectoryPathAndName))
		{
			return false;	
		}
		
		return true;
	}
	
	public string[] GetFiles()
	{
		string[] files = new string[Files.Count];
		int count = 0;
		foreach (FileAttributes attributes in Files)
		{
			files[count++] = attributes.PathFromStreamedAssets;
		}

		return files;
	}

	private void ScanFiles(string pathAndName)
	{
		string[] files = Directory.GetFiles(pathAndName);
		foreach (string file in files)
		{
			// Contains matches anywhere in the path, so any path that includes ".meta" or
			// ".DS_Store" is skipped.
			if (file.Contains(".meta") || file.Contains(".DS_Store"))
			{
				continue;
			}
			FileAttributes fileAttributes = new FileAttributes
			{
				Name = Path.GetFileName(file),
				PathFromStreamedAssets = TrimPath(file, "StreamingAssets/"),
			    TotalBytes = 3,
			    CheckSum = 4
			};
			Files.Add(fileAttributes);
		}	
	}
	
	private void ScanDirectories(string pathAndName)
	{
		string[] directories = Directory.GetDirectories(pathAndName);
		foreach (string subdirectory in directories)
		{
			DirectoryAttributes directoryAttributes = new DirectoryAttributes();
			string directoryName = Path.GetFileName(subdirectory);
			// TrimFolderName cuts from the last occurrence of the name onward, e.g. "/a/Voice/Sub"
			// with "Sub" gives "/a/Voice/", which ScanInRecursively joins back to the name.
			string path = TrimFolderName(subdirectory, directoryName);
			directoryAttributes.ScanInRecursively(path, directoryName);
			Subdirectories.Add(directoryAttributes);
		}
	}
	
	private bool TestExistenceOfFiles(string targetDirectoryPathAndName)
	{
		List<string> existingFiles = new List<string>(Directory.GetFiles(targetDirectoryPathAndName));
		// More required files than files present cannot all match, so this fails early.
		if (Files.Count > existingFiles.Count)
		{
			return false;	
		}
		
		// iterate the required files - then check they're all in the existing list and remove from list if they are.
		foreach (FileAttributes attributes in Files)
		{
			string name = attributes.Name;
			int found = 0;
			bool hasFound = false; 
			foreach(string file in existingFiles)
			{
				// Matches the file name exactly, ignoring the directory part of the path.
				if (Path.GetFileName(file) == attributes.Name)
				{
					hasFound = true;
					break;
				}
				// found ends as the index of the match; removing that entry stops one file on disk
				// from satisfying two identical names, e.g. required a, a with one a present
				// fails.
				found++;
			}
			
			if (hasFound)
			{
				existingFiles.RemoveAt(found);
			}
			// this file did not exist so we're missing files
			else
			{
				return false;
			}
		}
		
		return true;
	}
	
	private bool TextExistenceOfDirectories(string targetDirectoryPathAndName)
	{
		foreach(DirectoryAttributes subdirectory in Subdirectories)
		{
			string target = Path.Combine(targetDirectoryPathAndName, subdirectory.Name);
			
			if (!subdirectory.TestExistenceRecursively(target))
			{
				return false;	
			}
		}
		
		return true;	
	}
	
	private string TrimPath(string path, string folder)
	{
		// trim everything up to last "StreamingAssets"
		int found = path.LastIndexOf(folder, StringComparison.OrdinalIgnoreCase);
		if (found != -1)
		{
			found += folder.Length;
			return path.Substring(found);
		}
		
		return path;
	}
	
	private string TrimFolderName(string path, string folder)
	{
		int found = path.LastIndexOf(folder, StringComparison.OrdinalIgnoreCase);
		return path.Remove(found);
	}
}
