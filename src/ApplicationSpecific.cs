/*
 * Holds app-wide constants such as the app name, service endpoints, frame rate, store and billing
 * identifiers, and a device list. It also loads the version string from an XML resource on demand.
 * VersionNumber loads the string on first read and caches it in a static field, and falls back to
 * a default when the resource yields an empty string.
 */
using System;
using UnityEngine;

public class ApplicationSpecific
{
	public const string NAME = "DinoTales";
	
	public const string LONDON_GAMECENTER_LIVE_URL = "http://gc-recall.studio.example/gc-recall/";
	public const string LONDON_GAMECENTER_DEV_URL = "http://gamecenter.studio-dev.example/gc-recall/";
	
	public const string LONDON_GAMECENTER_LIVE_URL_HTTPS = "https://gc-recall.studio.example/gc-recall/auth/";
	public const string LONDON_GAMECENTER_DEV_URL_HTTPS = "https://gamecenter.studio-dev.example/gc-recall/auth/";

	public const string SHANTOU_GAME_CENTER_LIVE_URL = "https://arcade.university.example/arcade/";
	public const string SHANTOU_GAME_CENTER_DEV_URL = "https://dev.university.example/arcade/";

	// Thirty frames per second gives a consistent speed across a wide range of target platform First Gen Tablets and iPhone 4s.
	public const int TARGET_FRAME_RATE = 30;

	// This is the Flurry app key for Dino Tales...
	private const string FLURRY_SESSION_APP_KEY = "YOUR_FLURRY_APP_KEY";
	
	// For Dev purposes...
	private const string FLURRY_DEV_SESSION_APP_KEY = "YOUR_FLURRY_DEV_APP_KEY";
	
	public const string ITUNES_APP_ID = "YOUR_ITUNES_APP_ID";
	
	/// <summary>
	/// An empty value means the version has not been loaded yet, and VersionNumber uses that to
	/// decide when to call LoadVersionNumber.
	/// </summary>
	static string mVersionNumber = string.Empty;
	
	public readonly static string[] ZERO_QUALITY_DEVICES = new string[]{"iPod", "iPad2", "iPhone4"}; 
	
	/// <summary>
	/// Holds two in-app product identifiers; TotalProductIDs reports this array's length, which is
	/// 2.
	/// </summary>
	public static readonly string[] PRODUCT_IDS = new string[]{
		"com.kuatostudios.dinolife.unlock",
		"com.kuatostudios.dinolife.free_unlock"
	};

	public static string GOOGLE_IN_APP_BILLING_PUBLIC_KEY = "YOUR_GOOGLE_PLAY_LICENSE_PUBLIC_KEY"; 

	// taken from versionNumber.xml
	public static string VersionNumber
	{
		get
		{
			if (mVersionNumber == string.Empty)
			{
				LoadVersionNumber();
			}
			return mVersionNumber;
		}
	}
	
	public static int TotalProductIDs
	{
		get
		{
			return PRODUCT_IDS.Length;
		}
	}
	
	/// <summary>
	/// Returns the live key constant, not the dev one.
	/// </summary>
	public static string GetFlurrySessionKey()
	{
		return FLURRY_SESSION_APP_KEY;
	}

	// INTERNAL
	
	public static void LoadVersionNumber()
	{
		// The resource path is the XML root folder plus the file name with no extension, which is
		// the form Resources.Load expects.
		const string fileName = FilePaths.XML_ROOT + FileNames.VERSION_NUMBER;
		TextAsset textAsset = Resources.Load(fileName) as TextAsset; 
		mVersionNumber = Serialization.DeserialiseFromTextAsset<string>(textAsset);
		// When the deserialised text is empty it falls back to 1.0.0, so later reads of
		// VersionNumber find a non-empty value and do not load again.
		if (mVersionNumber == string.Empty) 
		{ 
			DebugUtils.LogError( "Version Number - could not find " + fileName);
			mVersionNumber = "1.0.0";
		}
	}
}
