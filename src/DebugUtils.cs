/*
 * Static logging hub: messages are formatted, written to the Unity console and queued, and Update
 * later appends the queue to a timestamped log file in persistentDataPath. A filtered message
 * passes only when its MessageFilter bits overlap the filter that Initialise builds from the
 * CalletorConfig resource. Before Initialise runs, every filtered message is dropped, because the
 * filter starts as None.
 */
using System;
using System.Collections;
using System.IO;
using UnityEngine;

public class DebugUtils
{
	private static MessageFilter sFilter = MessageFilter.None;
	public static string LogText = "test 1\ntest 2\ntest 3\ntest 4\ntest 5\ntest 6\ntest 7\ntest 8\ntest 9\ntest 10\ntest 11\ntest 12\n";

	private static Queue mMessageQueue = new Queue(100);
	
	public static void AssertMessage(bool condition, string format, params object[] args)
	{
		if (!condition)
		{
			Debug.LogError(string.Format(format, args));
			// Debug.Break pauses the editor, so a failed assertion stops play there.
			Debug.Break();
		}		
	}

	public static void LogError(string format, params object[] args)
	{
		string str = string.Format(format, args);
		Debug.LogError(str);
	}
	
	public static void LogWarning(string format, params object[] args)
	{
		string str = string.Format(format, args);
		Debug.LogWarning(str);
	}

	public static void Log(object xObj)
	{
		LogMessage(xObj.ToString());
	}

	public static void LogMessage(string format, params object[] args)
	{
		InternalLogMessage(format, args);
	}

	public static void LogMessage(MessageFilter thisMessageFilter, string format, params object[] args)
	{
        if (thisMessageFilter == MessageFilter.None)
		{
			return;
		}
		
		// All lets every message through; otherwise the bitwise AND must be non-zero, e.g. an
		// enabled System entry lets System messages pass.
		if (sFilter != MessageFilter.All && (sFilter & thisMessageFilter) == 0)
		{
			return;
		}

		InternalLogMessage(format, args);
	}

	public static void Initialise()
	{
		if (File.Exists(LogFileName))
		{
			File.Delete(LogFileName);
		}
		
		//	Create file
		System.IO.File.Create(LogFileName).Close();
		// This goes through the unfiltered path, so it is queued even before the config sets the
		// filter.
		LogMessage("Created log file at {0}", LogFileName);
		
		Config = LoadDebugConfig();
		sFilter = Config.GetFilter();
		
		InternalLogMessage(string.Format("DebugUtils.Initialise: filter = {0}", sFilter));
	}

	public static DebugConfig LoadDebugConfig()
	{
		Debug.Log("LoadDebugConfig: will try to load and parse CalletorConfig");
		
		TextAsset textAsset = Resources.Load("CalletorConfig", typeof(TextAsset)) as TextAsset;
		if (textAsset != null)
		{
			Debug.Log("CalletorConfig found, reading...");
			return DebugConfig.Read(textAsset);
		}
		
		DebugConfig debugConfig = new DebugConfig();
		// In the editor, a missing config is created with every filter disabled and written to
		// Assets/Resources, where Resources.Load looks for it.
		if (Application.isEditor)
		{
			Debug.Log("DebugUtils.Initialise - creating new CalletorConfig");
			foreach(MessageFilter filter in Enum.GetValues(typeof(MessageFilter)))
			{
				debugConfig.NamedFilters.Add(new NamedFilter(filter, false));
			}
			
			string pathAndName = GetPathAndName();
			
			Debug.Log(string.Format("Creating new config at {0}", pathAndName));
			debugConfig.Write(pathAndName);
			
			return debugConfig;
		}
		
		Debug.Log("CalletorConfig NOT found. Minimal debug logging will occur.");
		
		debugConfig = new DebugConfig();
		// we are not in the editor so set minimal logging
		sFilter = MessageFilter.None;
		return debugConfig;
	}
	
	public static void SaveDebugConfig(DebugConfig debugConfig)
	{
		string pathAndName = GetPathAndName();
		debugConfig.Write(pathAndName);
	}

	public static DebugConfig Config { get; private set; }

	public static void Update()
	{
		if (mMessageQueue.Count == 0)
		{
			return;
		}
		
        try
        {
            // The file is opened in append mode on each Update and the whole queue is drained; an
            // IOException is swallowed, and messages dequeued before it are not written again.
            using (StreamWriter textWriter = new StreamWriter(LogFileName, true))
			{
				while (mMessageQueue.Count > 0)
				{
					LogToFile((string) mMessageQueue.Dequeue(), textWriter);
				}
				
				textWriter.Flush();
			}
        }
        catch(IOException)
        {
        }
	}
	
	private static string LogFileName 
	{
		get 
		{
			return CalletorPath.Combine(Application.persistentDataPath, "CalletorLogFile.xml");
		}
	}
	
	private static void InternalLogMessage(string format, params object[] args)
	{
		// Outside debug builds nothing is logged or queued, whichever LogMessage overload was
		// called.
		if (!Debug.isDebugBuild)
		{
			return;
		}
		
		string str;
		try
		{
			str = string.Format(format, args);
		}
		catch(Exception)
		{
			// if the parse fails just use the unparsed text - required for scenario name which can contain a "{"
			str = "[Parse Error]: " + format;
		}
		
		Debug.Log(str);
		mMessageQueue.Enqueue(str);
	}
		
	private static void LogToFile(string logMessage, TextWriter textWriter)
	{
		textWriter.WriteLine("{0} {1} : {2}", DateTime.Now.ToShortDateString(), DateTime.Now.ToLongTimeString(), logMessage);
	}

	private static string GetPathAndName()
	{
		return CalletorPath.Combine(CalletorPath.Combine("Assets", "Resources"), "CalletorConfig.xml");
	}
}
