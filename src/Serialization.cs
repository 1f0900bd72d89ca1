using System;
using System.IO;
using System.Xml.Serialization;
using UnityEngine;

/// <summary>
/// Reads and writes the game's data as plain XML through XmlSerializer: Resources text assets and
/// files on disk.
/// </summary>
public static class Serialization
{
	/// <summary>
	/// Save files keep their plain name; they are written as plain XML.
	/// </summary>
	public static string EncryptedFileName(string fileName)
	{
		return fileName;
	}

	public static bool FileExists(string pathAndName)
	{
		return File.Exists(pathAndName);
	}

	/// <summary>
	/// A file that is missing or cannot be read is logged and gives null, so callers can start
	/// afresh.
	/// </summary>
	public static T FromFile<T>(string pathAndName)
	{
		try
		{
			using (FileStream stream = File.OpenRead(pathAndName))
			{
				return (T)new XmlSerializer(typeof(T)).Deserialize(stream);
			}
		}
		catch (Exception exception)
		{
			DebugUtils.LogError("Serialization.FromFile - could not read {0} from {1}: {2}", typeof(T), pathAndName, exception.Message);
			return default(T);
		}
	}

	/// <summary>
	/// Replaces the file. The flag asks for the encrypted form; every file is plain XML, so both
	/// forms write the same.
	/// </summary>
	public static void ToFile<T>(T obj, string pathAndName, bool encrypt = false)
	{
		DebugUtils.LogMessage(MessageFilter.Xml, "Serialization.ToFile - {0}", pathAndName);
		using (FileStream stream = File.Create(pathAndName))
		{
			new XmlSerializer(typeof(T)).Serialize(stream, obj);
		}
	}

	public static T DeserialiseFromTextAsset<T>(TextAsset textAsset)
	{
		return DeserialiseFromTextAsset<T>(textAsset, new Type[0]);
	}

	/// <summary>
	/// The extra types let a list of a base class hold its subclasses. A missing asset is logged and
	/// gives null, or an empty string when a string is asked for.
	/// </summary>
	public static T DeserialiseFromTextAsset<T>(TextAsset textAsset, Type[] extraTypes)
	{
		if (textAsset == null)
		{
			DebugUtils.LogError("Serialization.DeserialiseFromTextAsset - no text asset for {0}", typeof(T));
			return typeof(T) == typeof(string) ? (T)(object)string.Empty : default(T);
		}

		using (StringReader reader = new StringReader(textAsset.text))
		{
			// Only the serializer without extra types is cached by the framework, so it is the one used when there are none.
			XmlSerializer serializer = extraTypes.Length == 0 ? new XmlSerializer(typeof(T)) : new XmlSerializer(typeof(T), extraTypes);
			return (T)serializer.Deserialize(reader);
		}
	}
}
