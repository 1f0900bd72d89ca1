/*
 * Keeps one GameManager. At Awake it loads or creates the saved game data and loads the round
 * rules and berry colours from resources; it writes the game data back as XML when the component
 * is disabled. Play mode changes are pushed to CameraManager, MenuManager and PlayerManager
 * together. Scene loads either go straight to the named level or pass through a loading scene,
 * with the target kept for FetchLevelToLoad.
 */
using System;
using System.IO;
using System.Xml.Serialization;
using UnityEngine;

public class GameManager : CalletorBehaviour
{
	
	public bool mIsCheatModeOn = false;
	/// <summary>
	/// When set, LoadGame deletes the save file. Awake clears the flag afterwards, so it acts only
	/// once.
	/// </summary>
	public bool mClearGameData;
	public bool SkipIntroCutscene = false;
	public DictionarySerializable<BerryColor, Color> BerryColors { get; private set; }
	public GameRules GameRules { get; private set; }
  
  	private const string mLoadingScreenSceneName = "SlimLoadingScene";
  
	public enum DinoAreaID
	{
		NONE = 0,
		Cerasinops = 1,
		Stegosaurus = 2,
		Oviraptor = 3,
		Spinosaurus   = 4,
		TRex   = 5,
		Zupaysaurus = 6,
		Triceratops = 7,
	}
	
	/// <summary>
	/// Toggles rather than sets: each call flips the flag.
	/// </summary>
	public void SetCheatMode()
	{
		mIsCheatModeOn = ! mIsCheatModeOn;
	}
	
	private GameData mCurrentGameData;
	
	public GameData GameData { get { return mCurrentGameData; } }
	
	private Settings mSettings;
	
	/// <summary>
	/// Set by LoadSceneWithLoadingScreen before the loading scene is loaded; empty until then.
	/// </summary>
	private String mNextLevelToLoad = string.Empty;
	
	public string FetchLevelToLoad()
	{
		return mNextLevelToLoad;
	}
	
	public void SetLevelToLoad(string pLevelName)
	{
		mNextLevelToLoad = pLevelName;
	}
	
	private static GameManager mInstance = null;

	public static GameManager Get()
	{
		return mInstance;
	}
	
	public bool IsCheatModeOn
	{
		get
		{
			return mIsCheatModeOn;
		}
	}
	
	private static string SaveFileName
	{
		get 
		{
			return CalletorPath.Combine(Application.persistentDataPath, "savegame.xml");
		}
	}
	
	public enum PlayModeType
	{
		None = 0,
		Exploration = 1,
		Paddock = 2,
	}
	
	public PlayModeType CurrentPlayModeType = PlayModeType.Exploration;
	
	private Rect m_guiArea;
	
	private static int s_FrameNum;
	
	public static int FrameNum
	{get {return s_FrameNum;}}
	
	private bool mNeedSceneInitInNextLoad = false;
	
	public Settings Settings
	{ get { return mSettings; } }
	
	/// <summary>
	/// True only on the iPhone player. InputManager uses it to choose touch input over mouse input.
	/// </summary>
	public bool RunningOnDevice
	{ get { return (Application.platform == UnityEngine.RuntimePlatform.IPhonePlayer); } }
	
    private enum GameMessage
    {
        SceneLoad,
		SceneInit
    };

	#region Overrides

	/// <summary>
	/// A second copy destroys itself before touching mInstance, so the first copy stays registered;
	/// DestroyImmediate removes this component, not its GameObject. Settings is created before
	/// LoadGame, and mClearGameData is reset after it.
	/// </summary>
	protected override void Awake()
	{
		base.Awake();

		DebugUtils.LogMessage(MessageFilter.Game, "GameManager.Awake");

		VersionNumberUpdater.Execute();
		ApplicationSpecific.LoadVersionNumber();

		if (mInstance != null && mInstance != this) 
		{
			DebugUtils.LogWarning("GameManager - we were instantiating a second copy of GameManager, so destroying this instance");
			DestroyImmediate(this, true);
			return;
		}
		
		mInstance = this;

		DebugUtils.Initialise();
		
		// Limit to 30 Frames per second on mobile
		Application.targetFrameRate = 30;
		
		mSettings = new Settings();
		LoadGame();
		mClearGameData = false;
		
		AuthenticationChanged(PlayerPrefs.GetString("GCPlayerID"));
		GameRules = global::GameRules.LoadRoundRules();
		LoadBerryColor();
	}

	#endregion

	private void Start()
	{
		DebugUtils.LogMessage("GameManager: Start");
	}

	private void Update()
	{
		DebugUtils.Update();
	}

	/// <summary>
	/// OnDisable also runs when the object is destroyed, so the game data is written when the scene
	/// or the app closes.
	/// </summary>
	private void OnDisable()
	{
		SaveGameToFile();
	}
	
	
	/// <summary>
	/// Resets the static frame counter for every newly loaded level.
	/// </summary>
	private void OnLevelWasLoaded(int level)
	{
		AnalyticsManager.Get.LogEvent(eAnalyticEventType.LevelLoaded);
		if(mNeedSceneInitInNextLoad)
		{
			mNeedSceneInitInNextLoad = false;
		}
		
		s_FrameNum = 0;
	}
	
	public void PauseGame(bool pause)
	{
	}
	
	public void AuthenticationChanged(string newPlayerID)
	{
	}
	
	/// <summary>
	/// The type is stored first. None reaches default and changes nothing else. Exploration returns
	/// the camera to CameraManager's default mode, while Paddock switches to the paddock camera.
	/// </summary>
	public void ChangePlayModeByType(PlayModeType modeType)
	{
		CurrentPlayModeType = modeType;
		switch(modeType)
		{
		case PlayModeType.Exploration:
			CameraManager.Get().SetCameraMode(CameraManager.Get().DefaultCameraMode);
			MenuManager.Get.ShowMenuByType(MenuManager.MenuType.ExplorationUI);
			PlayerManager.Get().ChangePlayerModeByType(modeType);
			break;
		case PlayModeType.Paddock:
			CameraManager.Get().SetCameraMode(CameraMode.Paddock);
			MenuManager.Get.ShowMenuByType(MenuManager.MenuType.PaddockUI);
			PlayerManager.Get().ChangePlayerModeByType(modeType);
			break;
		default:
			break;
		}
	}
	
	private PlayerManager.DinosaurType mInitialDinoType = PlayerManager.DinosaurType.None;
	
	public void SetInitialDinosaur(PlayerManager.DinosaurType xDino)
	{
		mInitialDinoType = xDino;
	}
	
	public PlayerManager.DinosaurType GetInitialDinosaurType()
	{
		return mInitialDinoType;
	}
	
	public void InitSceneInNextOnLoad()
	{
		mNeedSceneInitInNextLoad = true;
	}
	
	private bool m_mustDisableUI = false;
	
	public void LoadScene(string newSceneName)
	{
		DebugUtils.LogMessage(MessageFilter.Game, "GameManager.LoadScene {0}", newSceneName);
		Application.LoadLevel(newSceneName);
	}

	
	/// <summary>
	/// Collects garbage and unloads unused assets before moving to the small loading scene, which
	/// can read the target back through FetchLevelToLoad.
	/// </summary>
	public void LoadSceneWithLoadingScreen(string newSceneName)
	{
		SetLevelToLoad(newSceneName);
		System.GC.Collect();
		Resources.UnloadUnusedAssets();
		Application.LoadLevel(mLoadingScreenSceneName);
	}
	
	/// <summary>
	/// Sends the message name, SceneLoad or SceneInit, to two named scene objects. If the first
	/// object is missing, it returns early, so the scene manager is not messaged either.
	/// </summary>
	private void SendGameMessage(GameMessage gameMessage)
	{		
		DebugUtils.LogMessage(MessageFilter.Game, "GameManager.SendGameMessage - {0}", gameMessage.ToString() );
		
		GameObject specifics = GameObject.Find("K_SceneSpecifics");
		if (specifics == null)
		{
			DebugUtils.LogWarning("GameManager.LoadScene {0} does not have a scene specifics object (fine if this is a loading scene)", Application.loadedLevelName);
			return;
		} else {
			specifics.SendMessage(gameMessage.ToString());
		}

		GameObject sceneManaget = GameObject.Find("K_SceneManager");
		if (sceneManaget == null)
		{
			DebugUtils.LogWarning("GameManager.LoadScene {0} does not have a scene manager (fine if this is a loading scene)", Application.loadedLevelName);
			return;
		} else {
			sceneManaget.SendMessage(gameMessage.ToString());
		}
	}
	
	/// <summary>
	/// If the file is absent, or the clear flag has just deleted it, fresh GameData is created and
	/// initialised. Otherwise it is deserialised from XML.
	/// </summary>
	private void LoadGame()
	{
		string saveFile = CalletorPath.Combine(Application.persistentDataPath, FileNames.SAVE_GAME);
		
		if (mClearGameData)
		{
			DebugUtils.LogMessage(MessageFilter.Game, "GameManger.LoadGame - Clearing game data");
			File.Delete(saveFile);
		}
		
		if (!File.Exists(saveFile))
		{
			DebugUtils.LogMessage(MessageFilter.Game, "GameManger.LoadGame - Creating new GameData");
			mCurrentGameData = new GameData();
			mCurrentGameData.Initialise();
		}
		else
		{
			DebugUtils.LogMessage(MessageFilter.Game, "GameManger.LoadGame - Reading GameData from {0}", saveFile);
			XmlSerializer deserializer = new XmlSerializer(typeof(GameData));
			using (FileStream reader = new FileStream(saveFile, FileMode.Open))
            {
				mCurrentGameData = (GameData)deserializer.Deserialize(reader);
			}
			print("Loaded game data.");
		}
	}
	
	/// <summary>
	/// File.Create truncates any existing file, so the whole save is replaced.
	/// </summary>
	private void SaveGameToFile()
	{
		string saveFile = CalletorPath.Combine(Application.persistentDataPath, FileNames.SAVE_GAME);

		DebugUtils.LogMessage(MessageFilter.Game, "GameManager.SaveGameToFile - {0}", saveFile );

		XmlSerializer saver = new XmlSerializer(typeof(GameData));
		using (FileStream writer = File.Create(saveFile))
		{
			saver.Serialize(writer, mCurrentGameData);
		}
	}
	
	/// <summary>
	/// Reads the colour table from the Resources path XML/Rules/BerryColors.
	/// </summary>
	private void LoadBerryColor()
	{
		TextAsset textAsset = Resources.Load("XML/Rules/BerryColors") as TextAsset;
		BerryColors = Serialization.DeserialiseFromTextAsset<DictionarySerializable<BerryColor, Color>>(textAsset);
	}
}
