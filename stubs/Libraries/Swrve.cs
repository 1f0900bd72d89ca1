// Stand-in for the Swrve analytics SDK: records each named event where a test can read it, sends nothing. See README.
using System.Collections.Generic;
using UnityEngine;

public class SwrveComponent : MonoBehaviour
{
	static SwrveComponent mInstance;

	public SwrveSDK SDK = new SwrveSDK();

	// Created on demand (kept across scene loads) when no scene holds one.
	public static SwrveComponent Instance
	{
		get
		{
			if (mInstance == null)
			{
				GameObject host = new GameObject("SwrveComponent");
				DontDestroyOnLoad(host);
				mInstance = host.AddComponent<SwrveComponent>();
			}
			return mInstance;
		}
	}

	void Awake()
	{
		if (mInstance == null)
		{
			mInstance = this;
		}
	}
}

public class SwrveSDK
{
	public static readonly List<(string name, Dictionary<string, string> payload)> Events = new List<(string name, Dictionary<string, string> payload)>();

	public bool Initialised { get; private set; } = true;

	public void NamedEvent(string name, Dictionary<string, string> payload = null)
	{
		Events.Add((name, payload == null ? null : new Dictionary<string, string>(payload)));
	}
}
