using UnityEngine;

public class FileNames
{
	/// <summary>
	/// The stored name comes from Serialization.EncryptedFileName, so it can differ from
	/// "SaveGame.xml".
	/// </summary>
	public static string SAVE_GAME
	{
		// @note: picks what the production
		// version wants to use: encrypted or not
		get { return Serialization.EncryptedFileName("SaveGame.xml"); }
	}

	/// <summary>
	/// Named the same way as SAVE_GAME, through Serialization.EncryptedFileName.
	/// </summary>
	public static string ADULT_SETTINGS
	{
		get { return Serialization.EncryptedFileName("AdultSettings.xml"); }
	}

	// Note that BrimeNixWordIconsIndex and BrimeNixWordsIndex are set as lower case strings
	// to be consistent with how BrimeNixWrodIcon works, SAVE_GAME and PURCHASE remain
	// as capital to be consistent with their respective classes
	public const string BRIMENIX_ICON_WORD_PAIR = "BrimeNixWordIconsIndex";

	public static string PURCHASES
	{
		get { return Serialization.EncryptedFileName("Purchases.xml"); }
	}

	public const string PROFANITY_TEXT = "ProfanityList";

	// Words And Icons...
	public const string LOCALIZED_ENGLISH_TEXT = "LocalizedText_en";
	public const string LOCALIZED_FRENCH_TEXT = "LocalizedText_fr";
	public const string LOCALIZED_ITALIAN_TEXT = "LocalizedText_it";
	public const string LOCALIZED_GERMAN_TEXT = "LocalizedText_de";
	public const string LOCALIZED_SPANISH_TEXT = "LocalizedText_es";
	
	/// <summary>
	/// Has no extension because it is loaded through Resources under XML_ROOT.
	/// </summary>
	public const string VERSION_NUMBER = "VersionNumber";

	/// <summary>
	/// These names keep the ".xml" extension, unlike the names loaded through Resources.
	/// </summary>
	public const string STORYBOOK = "Storybook.xml";
	public const string STORYBOOK_MANAGER_DATA = "StorybookManagerData.xml";
	
	public const string XML_EXTENSION = ".xml";
	public const string PNG_EXTENSION = ".png";
	public const string META_EXTENSION = ".meta";
	/// <summary>
	/// Files ending in these are probably skipped when scanning folders.
	/// </summary>
	public const string DS_STORE = ".DS_Store";
	
	public static string VOICE_DIRECTORY_ATTRIBUTES = "VoiceDirectoryAttributes";
}

public struct FilePaths
{
	public const  string FILE_PREFIX_STREAMING = "";
	/// <summary>
	/// Prefix added to persistent-data paths that are loaded as URLs; the streaming prefix is
	/// empty.
	/// </summary>
	public const  string FILE_PREFIX_PERSISTENT = "file:///";
	
	public const string PROFANITY_LIST_PATH = "Shared/Text/";
	public const string XML_ROOT = "XML/";
	public const string BRIMENIX_ROOT = "BRIMENIX/";
	public const string BRIMENIX_ICONS = "Textures/BrimenixIcons/";
	public const string BERRY_COLORS = "XML/Rules/BerryColors";
	/// <summary>
	/// Built at compile time as "XML/Localization/".
	/// </summary>
	public const string LOCALIZATION_READ_DIRECTORY = FilePaths.XML_ROOT+"Localization/";
	
	public const string VOICE_FOLDER = "hqm-ref-USEnglish-Ella-22khz";
	public const string STREAMING_ASSETS_FOLDER = "StreamingAssets/";
	public const string LOCALIZATION_WRITE_DIRECTORY = "Resources/XML/Localization/";
	
	
	/// <summary>
	/// Returns the voice folder under persistent data, with a trailing separator so file names can
	/// be appended directly.
	/// </summary>
	public static string GetVoiceFolderPath()
	{
		return System.IO.Path.Combine(Application.persistentDataPath, VOICE_FOLDER + "/");
	}
}
