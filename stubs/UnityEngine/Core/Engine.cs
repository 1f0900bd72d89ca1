// Stand-in for the engine's player loop: the script life cycle, messages, coroutines, Invoke and destruction,
// run one frame at a time by Engine.RunFrame(). This type is the stand-in's own control surface. See README.
using System;
using System.Collections;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Reflection;

namespace UnityEngine
{
	// A component the engine advances once a frame, before Update (animation, audio, navigation stand-ins).
	internal interface IFrameTick
	{
		void FrameTick(float deltaTime);
	}

	// An object a coroutine can yield: it resumes once keepWaiting is false.
	internal interface IEngineWait
	{
		bool keepWaiting { get; }
	}

	public static class Engine
	{
		// Folders of the player: set them before the first frame, or through the environment variables named here.
		public static string DataPath = Setting("ENGINE_DATA_PATH", AppContext.BaseDirectory);
		public static string PersistentDataPath = Setting("ENGINE_PERSISTENT_DATA_PATH", Path.Combine(AppContext.BaseDirectory, "PersistentData"));
		public static string StreamingAssetsPath = Setting("ENGINE_STREAMING_ASSETS_PATH", Path.Combine(AppContext.BaseDirectory, "StreamingAssets"));
		public static string ResourcesPath = Setting("ENGINE_RESOURCES_PATH", Path.Combine(AppContext.BaseDirectory, "Resources"));
		public static bool IsDebugBuild = Setting("ENGINE_DEBUG_BUILD", "0") == "1";
		// The host Ping really pings, whatever address the game names.
		public static string PingAddress = Setting("PING_ADDRESS", "127.0.0.1");
		// The server on this machine that WWW reaches for each host the game names, https and http alike
		// ("host=127.0.0.1:8080", separated by spaces or commas); a host not listed is never reached.
		public static Dictionary<string, string> Hosts = Setting("ENGINE_HOSTS", "").Split(new[] { ' ', ',' }, StringSplitOptions.RemoveEmptyEntries).Select(pair => pair.Split('=')).ToDictionary(pair => pair[0], pair => pair[1], StringComparer.OrdinalIgnoreCase);
		// The device the player runs on (Application.platform).
		public static RuntimePlatform Platform = RuntimePlatform.LinuxPlayer;
		// The time step of one frame, in seconds.
		public static float FrameTime = 1.0f / 30.0f;
		public static bool QuitRequested;
		// Every exception the log has shown since the last Reset, for a caller that checks a run was clean.
		public static List<Exception> Exceptions = new List<Exception>();
		// What each level holds: the start registers a builder per level name, which makes the level's objects when
		// the level finishes loading, before OnLevelWasLoaded is sent. A level with no builder loads empty.
		public static Dictionary<string, Action> Levels = new Dictionary<string, Action>();
		// Prefabs the game loads by name (Resources.Load), provided by the start: each is built once, out of the scene,
		// by filling the empty object named by the path that it is handed.
		public static Dictionary<string, Action<GameObject>> Prefabs = new Dictionary<string, Action<GameObject>>();

		static List<GameObject> sObjects = new List<GameObject>();
		static List<MonoBehaviour> sBehaviours = new List<MonoBehaviour>();
		static List<Component> sTicked = new List<Component>();
		internal static List<Collider> sColliders = new List<Collider>();
		static List<Coroutine> sCoroutines = new List<Coroutine>();
		static List<InvokeEntry> sInvokes = new List<InvokeEntry>();
		static List<KeyValuePair<Object, float>> sDestroyQueue = new List<KeyValuePair<Object, float>>();
		static List<AsyncOperation> sLevelLoads = new List<AsyncOperation>();
		static List<string> sLoadedLevels = new List<string>();
		static Dictionary<(Type, string), MethodInfo> sMethods = new Dictionary<(Type, string), MethodInfo>();

		class InvokeEntry
		{
			public MonoBehaviour mOwner;
			public string mMethod;
			public float mTime;
			public float mRepeat;
		}

		static string Setting(string name, string fallback)
		{
			string value = Environment.GetEnvironmentVariable(name);
			return string.IsNullOrEmpty(value) ? fallback : value;
		}

		// Destroys every object and clears time, so that a test starts from an empty scene.
		public static void Reset()
		{
			foreach (GameObject go in sObjects.ToList())
			{
				if (!go.mDestroyed && go.transform.parent == null)
				{
					DestroyGameObject(go);
				}
			}
			sObjects.Clear();
			sBehaviours.Clear();
			sTicked.Clear();
			sColliders.Clear();
			sCoroutines.Clear();
			sInvokes.Clear();
			sDestroyQueue.Clear();
			sLevelLoads.Clear();
			sLoadedLevels.Clear();
			Application.mLoadedLevelName = "";
			Levels.Clear();
			Exceptions.Clear();
			Prefabs.Clear();
			Time.Reset();
			Random.Reset();
			AudioListener.volume = 1f;
			QuitRequested = false;
			PlayerPrefs.Reload();
			Resources.Reset();
			Physics.Reset();
		}

		// Runs one frame with the fixed time step: Start, the per-frame stand-ins, the contacts, Update, Invoke, coroutines,
		// LateUpdate, end-of-frame coroutines, then the destruction of what was destroyed during the frame.
		public static void RunFrame()
		{
			Time.Advance(FrameTime);
			foreach (AsyncOperation op in sLevelLoads.Where(op => Time.time >= op.mDoneAt).ToList())
			{
				sLevelLoads.Remove(op);
				FinishLevelLoad(op);
			}
			foreach (MonoBehaviour mb in sBehaviours.ToList())
			{
				if (!mb.mStarted && mb.mAwoken && IsLive(mb))
				{
					mb.mStarted = true;
					RunMessage(mb, "Start");
				}
			}
			foreach (Component c in sTicked.ToList())
			{
				if (!c.mDestroyed && c.gameObject.activeInHierarchy && (!(c is Behaviour b) || b.enabled))
				{
					Guard(() => ((IFrameTick)c).FrameTick(Time.deltaTime));
				}
			}
			Guard(Physics.Step);
			RunUpdate("Update");
			foreach (InvokeEntry entry in sInvokes.ToList())
			{
				if (entry.mOwner.mDestroyed)
				{
					sInvokes.Remove(entry);
				}
				else if (Time.time >= entry.mTime && sInvokes.Contains(entry))
				{
					if (entry.mRepeat < 0.0f)
					{
						sInvokes.Remove(entry);
					}
					else
					{
						entry.mTime += Math.Max(entry.mRepeat, 0.0001f);
					}
					Invoke(entry.mOwner, entry.mMethod, null);
				}
			}
			ResumeCoroutines(false);
			RunUpdate("LateUpdate");
			ResumeCoroutines(true);
			foreach (KeyValuePair<Object, float> pair in sDestroyQueue.ToList())
			{
				if (pair.Value <= Time.time)
				{
					sDestroyQueue.Remove(pair);
					Object.DestroyImmediate(pair.Key);
				}
			}
		}

		static void RunUpdate(string message)
		{
			foreach (MonoBehaviour mb in sBehaviours.ToList())
			{
				if (mb.mStarted && IsLive(mb))
				{
					RunMessage(mb, message);
				}
			}
		}

		static bool IsLive(MonoBehaviour mb)
		{
			return !mb.mDestroyed && mb.enabled && mb.gameObject.activeInHierarchy;
		}

		internal static IEnumerable<GameObject> GameObjects()
		{
			return sObjects.Where(go => !go.mDestroyed).ToList();
		}

		// The live objects of the scene that FindObjectsOfType sees: active objects and their enabled-or-not components.
		internal static IEnumerable<Object> AllObjects()
		{
			foreach (GameObject go in GameObjects())
			{
				if (!go.activeInHierarchy)
				{
					continue;
				}
				yield return go;
				foreach (Component c in go.mComponents.ToList())
				{
					yield return c;
				}
			}
		}

		internal static void Register(GameObject go)
		{
			sObjects.Add(go);
		}

		internal static void ComponentAdded(Component c, bool awaken)
		{
			if (c is IFrameTick)
			{
				sTicked.Add(c);
			}
			if (c is Collider collider)
			{
				sColliders.Add(collider);
			}
			if (c is MonoBehaviour mb)
			{
				sBehaviours.Add(mb);
				if (awaken)
				{
					Awaken(mb);
				}
			}
		}

		static void Awaken(MonoBehaviour mb)
		{
			if (!mb.mAwoken)
			{
				mb.mAwoken = true;
				RunMessage(mb, "Awake");
			}
			if (mb.enabled && !mb.mDestroyed && mb.gameObject.activeInHierarchy)
			{
				RunMessage(mb, "OnEnable");
			}
		}

		// Calls Awake/OnEnable or OnDisable down a hierarchy whose active state changed.
		internal static void ActiveChanged(GameObject go, bool nowActive)
		{
			foreach (Component c in go.mComponents.ToList())
			{
				if (nowActive && c is Animation animation)
				{
					animation.Activated();
				}
				if (c is MonoBehaviour mb && !mb.mDestroyed)
				{
					if (nowActive)
					{
						Awaken(mb);
					}
					else if (mb.enabled && mb.mAwoken)
					{
						RunMessage(mb, "OnDisable");
						StopCoroutines(mb, co => true);
					}
					else
					{
						StopCoroutines(mb, co => true);
					}
				}
			}
			// An object a script switched off as it woke (as StorybookRoot does) keeps its children asleep.
			foreach (Transform child in go.transform)
			{
				if (child.gameObject.mActiveSelf && go.activeInHierarchy == nowActive)
				{
					ActiveChanged(child.gameObject, nowActive);
				}
			}
		}

		internal static void EnabledChanged(Behaviour b)
		{
			if (b is MonoBehaviour mb && mb.mAwoken && mb.gameObject.activeInHierarchy)
			{
				RunMessage(mb, mb.enabled ? "OnEnable" : "OnDisable");
			}
		}

		internal static void ScheduleDestroy(Object obj, float time)
		{
			sDestroyQueue.Add(new KeyValuePair<Object, float>(obj, time));
		}

		internal static void DestroyComponent(Component c)
		{
			if (c.mDestroyed || c is Transform)
			{
				return;
			}
			if (c is MonoBehaviour mb && mb.mAwoken)
			{
				if (mb.enabled && mb.gameObject.activeInHierarchy)
				{
					RunMessage(mb, "OnDisable");
				}
				RunMessage(mb, "OnDestroy");
			}
			Forget(c);
			c.gameObject.mComponents.Remove(c);
		}

		static void Forget(Component c)
		{
			c.mDestroyed = true;
			sTicked.Remove(c);
			if (c is Collider collider)
			{
				sColliders.Remove(collider);
			}
			if (c is MonoBehaviour mb)
			{
				sBehaviours.Remove(mb);
				StopCoroutines(mb, co => true);
				CancelInvokes(mb, null);
			}
		}

		internal static void DestroyGameObject(GameObject go)
		{
			if (go.mDestroyed)
			{
				return;
			}
			if (go.activeInHierarchy)
			{
				go.mActiveSelf = false;
				ActiveChanged(go, false);
			}
			DestroyTree(go);
			go.transform.SetParentInternal(null);
		}

		static void DestroyTree(GameObject go)
		{
			foreach (Transform child in go.transform)
			{
				DestroyTree(child.gameObject);
			}
			foreach (Component c in go.mComponents.ToList())
			{
				if (c is MonoBehaviour mb && mb.mAwoken && !mb.mDestroyed)
				{
					RunMessage(mb, "OnDestroy");
				}
				Forget(c);
			}
			go.mDestroyed = true;
			sObjects.Remove(go);
		}

		// Messages: finds the method by name on the script (any access level), with no parameter or as many as given.
		static MethodInfo FindMethod(Type type, string name)
		{
			if (!sMethods.TryGetValue((type, name), out MethodInfo method))
			{
				for (Type t = type; t != null && method == null; t = t.BaseType)
				{
					method = t.GetMethods(BindingFlags.Instance | BindingFlags.Static | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly)
						.Where(m => m.Name == name).OrderBy(m => m.GetParameters().Length).FirstOrDefault();
				}
				sMethods[(type, name)] = method;
			}
			return method;
		}

		internal static object Call(MonoBehaviour mb, string name, object[] args, out bool found)
		{
			MethodInfo method = FindMethod(mb.GetType(), name);
			found = method != null;
			if (method == null)
			{
				return null;
			}
			ParameterInfo[] parameters = method.GetParameters();
			object[] actual = new object[parameters.Length];
			for (int i = 0; i < parameters.Length; i++)
			{
				actual[i] = args != null && i < args.Length ? Convert(args[i], parameters[i].ParameterType) : (parameters[i].HasDefaultValue ? parameters[i].DefaultValue : null);
			}
			try
			{
				return method.Invoke(mb, actual);
			}
			catch (TargetInvocationException e)
			{
				Debug.LogException(e.InnerException);
				return null;
			}
		}

		static object Convert(object value, Type type)
		{
			if (value == null || type.IsInstanceOfType(value))
			{
				return value;
			}
			try
			{
				return System.Convert.ChangeType(value, type);
			}
			catch (Exception)
			{
				return value;
			}
		}

		// Calls a message on one script; a method returning IEnumerator runs as a coroutine, as the engine does.
		internal static bool Invoke(MonoBehaviour mb, string name, object[] args)
		{
			object result = Call(mb, name, args, out bool found);
			if (result is IEnumerator routine)
			{
				StartCoroutine(mb, routine, name);
			}
			return found;
		}

		static void RunMessage(MonoBehaviour mb, string name)
		{
			Invoke(mb, name, null);
		}

		// Whether a script on the object has the message.
		internal static bool Receives(GameObject go, string name)
		{
			return go.mComponents.Any(c => c is MonoBehaviour mb && !mb.mDestroyed && FindMethod(mb.GetType(), name) != null);
		}

		internal static bool SendMessage(GameObject go, string name, object[] args)
		{
			bool received = false;
			foreach (Component c in go.mComponents.ToList())
			{
				if (c is MonoBehaviour mb && !mb.mDestroyed)
				{
					received |= Invoke(mb, name, args);
				}
			}
			return received;
		}

		internal static void Guard(Action action)
		{
			try
			{
				action();
			}
			catch (Exception e)
			{
				Debug.LogException(e);
			}
		}

		// Messages sent to every live script of the scene (OnLevelWasLoaded).
		static void SendToAll(string name, object arg)
		{
			foreach (MonoBehaviour mb in sBehaviours.ToList())
			{
				if (IsLive(mb))
				{
					Invoke(mb, name, new object[] { arg });
				}
			}
		}

		internal static AsyncOperation LoadLevel(string name, bool additive, bool async)
		{
			if (!additive)
			{
				foreach (GameObject go in GameObjects())
				{
					if (go.transform.parent == null && !go.mDontDestroyOnLoad)
					{
						Object.Destroy(go);
					}
				}
			}
			AsyncOperation op = new AsyncOperation();
			op.mLevelName = name;
			Debug.Log("Loading level " + name + (additive ? " (additive)" : ""));
			if (async || !additive)
			{
				// A load finishes on the next frame, an asynchronous one after the second the engine takes to load.
				op.mDoneAt = async ? Time.time + 1f : 0f;
				sLevelLoads.Add(op);
			}
			else
			{
				FinishLevelLoad(op);
			}
			return op;
		}

		static void FinishLevelLoad(AsyncOperation op)
		{
			if (!sLoadedLevels.Contains(op.mLevelName))
			{
				sLoadedLevels.Add(op.mLevelName);
			}
			Application.mLoadedLevelName = op.mLevelName;
			if (Levels.TryGetValue(op.mLevelName, out Action build))
			{
				Guard(build);
			}
			Time.LevelLoaded();
			op.mIsDone = true;
			SendToAll("OnLevelWasLoaded", sLoadedLevels.IndexOf(op.mLevelName));
		}

		// Coroutines.
		internal static Coroutine StartCoroutine(MonoBehaviour owner, IEnumerator routine, string methodName)
		{
			Coroutine co = new Coroutine(owner, routine, methodName);
			if (!owner.gameObject.activeInHierarchy)
			{
				Debug.LogError("Coroutine couldn't be started because the game object '" + owner.name + "' is inactive!");
				co.mFinished = true;
				return co;
			}
			sCoroutines.Add(co);
			Step(co);
			return co;
		}

		internal static void StopCoroutines(MonoBehaviour owner, Func<Coroutine, bool> match)
		{
			foreach (Coroutine co in sCoroutines.Where(c => c.mOwner == owner && match(c)).ToList())
			{
				co.mFinished = true;
				sCoroutines.Remove(co);
			}
		}

		static void ResumeCoroutines(bool endOfFrame)
		{
			foreach (Coroutine co in sCoroutines.ToList())
			{
				if (!co.mFinished && (co.mWait is WaitForEndOfFrame) == endOfFrame && co.mStartFrame != Time.frameCount && !Waiting(co.mWait))
				{
					Step(co);
				}
			}
		}

		static bool Waiting(object wait)
		{
			switch (wait)
			{
				case WaitForSeconds w:
					return Time.time < w.mUntil;
				case Coroutine c:
					return !c.mFinished;
				case IEngineWait e:
					return e.keepWaiting;
				default:
					return false;
			}
		}

		static void Step(Coroutine co)
		{
			while (!co.mFinished)
			{
				IEnumerator top = co.mStack.Peek();
				bool moved;
				try
				{
					moved = top.MoveNext();
				}
				catch (Exception e)
				{
					Debug.LogException(e);
					moved = false;
					co.mStack.Clear();
				}
				if (!moved)
				{
					if (co.mStack.Count > 0)
					{
						co.mStack.Pop();
					}
					if (co.mStack.Count == 0)
					{
						co.mFinished = true;
						sCoroutines.Remove(co);
					}
					continue;
				}
				object current = top.Current;
				if (current is IEnumerator nested)
				{
					co.mStack.Push(nested);
					continue;
				}
				if (current is WaitForSeconds w)
				{
					w.mUntil = Time.time + w.mSeconds;
				}
				co.mWait = current;
				co.mStartFrame = Time.frameCount;
				return;
			}
		}

		// Invoke.
		internal static void AddInvoke(MonoBehaviour owner, string method, float time, float repeat)
		{
			sInvokes.Add(new InvokeEntry { mOwner = owner, mMethod = method, mTime = Time.time + time, mRepeat = repeat });
		}

		internal static void CancelInvokes(MonoBehaviour owner, string method)
		{
			sInvokes.RemoveAll(e => e.mOwner == owner && (method == null || e.mMethod == method));
		}

		internal static bool IsInvoking(MonoBehaviour owner, string method)
		{
			return sInvokes.Any(e => e.mOwner == owner && (method == null || e.mMethod == method));
		}
	}

	public class YieldInstruction
	{
	}

	public sealed class WaitForSeconds : YieldInstruction
	{
		internal float mSeconds;
		internal float mUntil;

		public WaitForSeconds(float seconds)
		{
			mSeconds = seconds;
		}
	}

	public sealed class WaitForEndOfFrame : YieldInstruction
	{
	}

	// Resumes on the next frame after its contact step, as the frame runs physics before coroutines.
	public sealed class WaitForFixedUpdate : YieldInstruction
	{
	}

	public sealed class Coroutine : YieldInstruction
	{
		internal MonoBehaviour mOwner;
		internal IEnumerator mRoot;
		internal string mMethodName;
		internal Stack<IEnumerator> mStack = new Stack<IEnumerator>();
		internal object mWait;
		internal int mStartFrame = -1;
		internal bool mFinished;

		internal Coroutine(MonoBehaviour owner, IEnumerator routine, string methodName)
		{
			mOwner = owner;
			mRoot = routine;
			mMethodName = methodName;
			mStack.Push(routine);
		}
	}

	public class AsyncOperation : YieldInstruction, IEngineWait
	{
		internal string mLevelName;
		internal bool mIsDone;
		internal float mDoneAt;

		public bool isDone
		{
			get { return mIsDone; }
		}

		public float progress
		{
			get { return mIsDone ? 1.0f : 0.0f; }
		}

		bool IEngineWait.keepWaiting
		{
			get { return !mIsDone; }
		}
	}

	public enum SendMessageOptions
	{
		RequireReceiver,
		DontRequireReceiver
	}
}
