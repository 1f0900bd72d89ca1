using UnityEngine;

/// <summary>
/// Gives the player's text in the device language. The table for each eLanguage is a
/// DictionarySerializable&lt;string, string&gt; of key and text, read from Resources at
/// FilePaths.LOCALIZATION_READ_DIRECTORY + its FileNames.LOCALIZED_* name; the English table is
/// used when the device language has none.
/// </summary>
public class TextManager
{
	private static readonly string[] sTableNames =
	{
		FileNames.LOCALIZED_ENGLISH_TEXT,
		FileNames.LOCALIZED_FRENCH_TEXT,
		FileNames.LOCALIZED_ITALIAN_TEXT,
		FileNames.LOCALIZED_GERMAN_TEXT,
		FileNames.LOCALIZED_SPANISH_TEXT
	};

	private static TextManager sInstance;

	private eLanguage mLanguage;
	private DictionarySerializable<string, string> mTexts;

	public static TextManager Get
	{
		get
		{
			if (sInstance == null)
			{
				sInstance = new TextManager();
			}
			return sInstance;
		}
	}

	private TextManager()
	{
		mLanguage = GetDeviceLanguage();
		mTexts = LoadTable(mLanguage);
		if (mTexts == null && mLanguage != eLanguage.English)
		{
			mTexts = LoadTable(eLanguage.English);
		}
		if (mTexts == null)
		{
			mTexts = new DictionarySerializable<string, string>();
		}
	}

	/// <summary>
	/// A key missing from the table is logged and comes back as itself.
	/// </summary>
	public string RequestText(string key)
	{
		string text;
		if (mTexts.TryGetValue(key, out text))
		{
			return text;
		}

		DebugUtils.LogWarning("TextManager.RequestText - no {0} text for key {1}", mLanguage, key);
		return key;
	}

	private static eLanguage GetDeviceLanguage()
	{
		switch (Application.systemLanguage)
		{
			case SystemLanguage.French:
				return eLanguage.French;
			case SystemLanguage.Italian:
				return eLanguage.Italian;
			case SystemLanguage.German:
				return eLanguage.German;
			case SystemLanguage.Spanish:
				return eLanguage.Spanish;
			default:
				return eLanguage.English;
		}
	}

	private static DictionarySerializable<string, string> LoadTable(eLanguage language)
	{
		string path = FilePaths.LOCALIZATION_READ_DIRECTORY + sTableNames[(int)language];
		DebugUtils.LogMessage(MessageFilter.Gui, "TextManager.LoadTable - {0}", path);
		return Serialization.DeserialiseFromTextAsset<DictionarySerializable<string, string>>(Resources.Load(path) as TextAsset);
	}
}
