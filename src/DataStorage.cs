using System.IO;
using UnityEngine;

/// <summary>
/// Small named texts kept as files in a folder of their own under the persistent data path.
/// </summary>
public class DataStorage
{
	private const string FOLDER_NAME = "DataStorage";

	private static DataStorage sInstance;

	public static DataStorage Get()
	{
		if (sInstance == null)
		{
			sInstance = new DataStorage();
		}
		return sInstance;
	}

	private string Folder
	{
		get { return CalletorPath.Combine(Application.persistentDataPath, FOLDER_NAME); }
	}

	private string GetPathAndName(string fileName)
	{
		return CalletorPath.Combine(Folder, fileName);
	}

	public bool DoesFileExist(string fileName)
	{
		return File.Exists(GetPathAndName(fileName));
	}

	public string ReadAllText(string fileName)
	{
		return File.ReadAllText(GetPathAndName(fileName));
	}

	public void WriteAllText(string fileName, string text)
	{
		Directory.CreateDirectory(Folder);
		File.WriteAllText(GetPathAndName(fileName), text);
	}

	/// <summary>
	/// Deletes every stored text.
	/// </summary>
	public void ClearAll()
	{
		DebugUtils.LogMessage(MessageFilter.Game, "DataStorage.ClearAll");
		if (Directory.Exists(Folder))
		{
			Directory.Delete(Folder, true);
		}
	}
}
