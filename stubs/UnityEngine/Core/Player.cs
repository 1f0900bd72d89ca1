// Stand-in for the engine's Time, Application, Resources, TextAsset, PlayerPrefs and Debug. See README.
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Text;

namespace UnityEngine
{
	public static class Time
	{
		public static float deltaTime;
		public static float time;
		public static int frameCount;
		public static float timeScale = 1.0f;
		public static float timeSinceLevelLoad;

		internal static void Advance(float step)
		{
			deltaTime = step * timeScale;
			time += deltaTime;
			timeSinceLevelLoad += deltaTime;
			frameCount++;
		}

		internal static void LevelLoaded()
		{
			timeSinceLevelLoad = 0.0f;
		}

		internal static void Reset()
		{
			deltaTime = time = timeSinceLevelLoad = 0.0f;
			frameCount = 0;
			timeScale = 1.0f;
		}
	}

	public enum RuntimePlatform
	{
		OSXEditor = 0,
		OSXPlayer = 1,
		WindowsPlayer = 2,
		WindowsEditor = 7,
		IPhonePlayer = 8,
		Android = 11,
		LinuxPlayer = 13
	}

	public enum SystemLanguage
	{
		English = 10,
		French = 14,
		German = 15,
		Italian = 21,
		Spanish = 34,
		Unknown = 42
	}

	public static class Application
	{
		internal static string mLoadedLevelName = "";
		public static int targetFrameRate = -1;
		public static SystemLanguage systemLanguage = SystemLanguage.English;
		public static NetworkReachability internetReachability = NetworkReachability.ReachableViaLocalAreaNetwork;

		public static string persistentDataPath
		{
			get
			{
				Directory.CreateDirectory(Engine.PersistentDataPath);
				return Engine.PersistentDataPath;
			}
		}

		public static string dataPath
		{
			get { return Engine.DataPath; }
		}

		public static string streamingAssetsPath
		{
			get { return Engine.StreamingAssetsPath; }
		}

		public static bool isEditor
		{
			// This is always false in this stub, unlike Unity, which gives true when running
			// inside the Editor.
			get { return false; }
		}

		public static RuntimePlatform platform
		{
			get { return Engine.Platform; }
		}

		public static string loadedLevelName
		{
			get { return mLoadedLevelName; }
		}

		public static void Quit()
		{
			// This only logs and sets Engine.QuitRequested, unlike a Unity player, which closes
			// the application.
			Debug.Log("Application.Quit");
			Engine.QuitRequested = true;
		}

		public static void LoadLevel(string name)
		{
			Engine.LoadLevel(name, false, false);
		}

		public static void LoadLevelAdditive(string name)
		{
			Engine.LoadLevel(name, true, false);
		}

		public static AsyncOperation LoadLevelAdditiveAsync(string name)
		{
			return Engine.LoadLevel(name, true, true);
		}
	}

	public class TextAsset : Object
	{
		byte[] mBytes;

		internal TextAsset(string name, byte[] bytes)
		{
			this.name = name;
			mBytes = bytes;
		}

		public byte[] bytes
		{
			get { return mBytes; }
		}

		public string text
		{
			get { return new StreamReader(new MemoryStream(mBytes), Encoding.UTF8, true).ReadToEnd(); }
		}
	}

	// Loads assets from the project's Resources folder (Engine.ResourcesPath): text files as TextAsset, images as Texture2D,
	// a material (.mat, holding its shader's name) as Material.
	public static class Resources
	{
		static Dictionary<string, Object> sLoaded = new Dictionary<string, Object>();
		static GameObject sPrefabHolder;
		static readonly string[] sImages = { ".png", ".jpg", ".jpeg" };

		public static Object Load(string path)
		{
			return Load(path, typeof(Object));
		}

		public static T Load<T>(string path) where T : Object
		{
			return Load(path, typeof(T)) as T;
		}

		public static Object Load(string path, Type type)
		{
			if (Engine.Prefabs.TryGetValue(path, out Action<GameObject> build))
			{
				return type.IsAssignableFrom(typeof(GameObject)) ? LoadPrefab(path, build) : null;
			}
			string dir = Path.Combine(Engine.ResourcesPath, Path.GetDirectoryName(path) ?? "");
			string file = Directory.Exists(dir) ? Directory.GetFiles(dir, Path.GetFileName(path) + ".*").OrderBy(f => f).FirstOrDefault() : null;
			Object asset = file == null ? null : LoadFile(file);
			return type.IsInstanceOfType(asset) ? asset : null;
		}

		public static Object[] LoadAll(string path)
		{
			return LoadAll(path, typeof(Object));
		}

		public static T[] LoadAll<T>(string path) where T : Object
		{
			return LoadAll(path, typeof(T)).Cast<T>().ToArray();
		}

		public static Object[] LoadAll(string path, Type type)
		{
			string dir = Path.Combine(Engine.ResourcesPath, path);
			if (!Directory.Exists(dir))
			{
				return new Object[0];
			}
			return Directory.GetFiles(dir, "*", SearchOption.AllDirectories).OrderBy(f => f).Select(LoadFile).Where(a => type.IsInstanceOfType(a)).ToArray();
		}

		static Object LoadFile(string file)
		{
			if (!sLoaded.TryGetValue(file, out Object asset) || asset == null)
			{
				byte[] bytes = File.ReadAllBytes(file);
				string name = Path.GetFileNameWithoutExtension(file);
				if (sImages.Contains(Path.GetExtension(file).ToLowerInvariant()))
				{
					Texture2D texture = new Texture2D(2, 2);
					texture.LoadImage(bytes);
					texture.name = name;
					asset = texture;
				}
				else if (Path.GetExtension(file) == ".mat")
				{
					asset = new Material(Shader.Find(Encoding.UTF8.GetString(bytes).Trim())) { name = name };
				}
				else
				{
					asset = new TextAsset(name, bytes);
				}
				sLoaded[file] = asset;
			}
			return asset;
		}

		// A prefab is kept under an inactive holder, so that its scripts never wake and the scene's lookups miss it.
		static GameObject LoadPrefab(string path, Action<GameObject> build)
		{
			if (!sLoaded.TryGetValue(path, out Object asset) || asset == null)
			{
				if (sPrefabHolder == null)
				{
					sPrefabHolder = new GameObject("Prefabs");
					sPrefabHolder.SetActive(false);
				}
				GameObject prefab = new GameObject(Path.GetFileName(path));
				prefab.transform.parent = sPrefabHolder.transform;
				build(prefab);
				sLoaded[path] = asset = prefab;
			}
			return (GameObject)asset;
		}

		public static void UnloadAsset(Object asset)
		{
			foreach (KeyValuePair<string, Object> pair in sLoaded.Where(p => ReferenceEquals(p.Value, asset)).ToList())
			{
				sLoaded.Remove(pair.Key);
			}
		}

		internal static void Reset()
		{
			sLoaded.Clear();
		}

		public static AsyncOperation UnloadUnusedAssets()
		{
			// This completes at once and releases nothing, unlike Unity, which unloads the assets
			// that nothing references any more.
			return new AsyncOperation { mIsDone = true };
		}
	}

	// Kept in a file under the persistent data folder, one "key<TAB>kind<TAB>value" line each.
	public static class PlayerPrefs
	{
		static Dictionary<string, string> sValues;

		static string FilePath
		{
			get { return Path.Combine(Application.persistentDataPath, "PlayerPrefs.txt"); }
		}

		static Dictionary<string, string> Values
		{
			get
			{
				if (sValues == null)
				{
					sValues = new Dictionary<string, string>();
					if (File.Exists(FilePath))
					{
						foreach (string line in File.ReadAllLines(FilePath))
						{
							string[] parts = line.Split('\t');
							sValues[Unescape(parts[0])] = Unescape(parts[1]);
						}
					}
				}
				return sValues;
			}
		}

		static string Escape(string s)
		{
			return s.Replace("\\", "\\\\").Replace("\t", "\\t").Replace("\n", "\\n");
		}

		static string Unescape(string s)
		{
			return s.Replace("\\n", "\n").Replace("\\t", "\t").Replace("\\\\", "\\");
		}

		static void Set(string key, string value)
		{
			Values[key] = value;
			// Every set rewrites the whole file at once, unlike Unity, which keeps changes in
			// memory and writes them on PlayerPrefs.Save or when the application quits.
			File.WriteAllLines(FilePath, Values.Select(p => Escape(p.Key) + "\t" + Escape(p.Value)));
		}

		public static bool HasKey(string key)
		{
			return Values.ContainsKey(key);
		}

		public static int GetInt(string key, int defaultValue = 0)
		{
			return Values.TryGetValue(key, out string v) && int.TryParse(v, out int i) ? i : defaultValue;
		}

		public static string GetString(string key, string defaultValue = "")
		{
			return Values.TryGetValue(key, out string v) ? v : defaultValue;
		}

		public static void SetInt(string key, int value)
		{
			Set(key, value.ToString());
		}

		public static void SetString(string key, string value)
		{
			Set(key, value);
		}

		internal static void Reload()
		{
			sValues = null;
		}
	}

	public static class Debug
	{
		public static bool isDebugBuild
		{
			get { return Engine.IsDebugBuild; }
		}

		public static void Log(object message)
		{
			Console.WriteLine(message);
		}

		public static void Log(object message, Object context)
		{
			Log(message);
		}

		public static void LogWarning(object message)
		{
			Console.WriteLine("Warning: " + message);
		}

		public static void LogWarning(object message, Object context)
		{
			LogWarning(message);
		}

		public static void LogError(object message)
		{
			Console.WriteLine("Error: " + message);
		}

		public static void LogError(object message, Object context)
		{
			LogError(message);
		}

		public static void LogException(Exception exception)
		{
			Engine.Exceptions.Add(exception);
			Console.WriteLine("Exception: " + exception);
		}

		/// <summary>
		/// This does nothing, unlike Unity, which pauses the Editor.
		/// </summary>
		public static void Break()
		{
		}

		/// <summary>
		/// This draws nothing, unlike Unity, which draws the line in the Scene view.
		/// </summary>
		public static void DrawLine(Vector3 start, Vector3 end, Color color = default, float duration = 0.0f)
		{
		}

		/// <summary>
		/// This draws nothing, unlike Unity, which draws the ray in the Scene view.
		/// </summary>
		public static void DrawRay(Vector3 start, Vector3 dir, Color color = default, float duration = 0.0f)
		{
		}
	}
}
