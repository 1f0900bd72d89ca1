// Stand-in for the Prime31 Flurry plugin (FlurryAndroid): records the session and each event where a test can read them, sends nothing. See README.
using System.Collections.Generic;

public static class FlurryAndroid
{
	public static string SessionApiKey;
	public static readonly List<(string name, Dictionary<string, string> parameters)> Events = new List<(string name, Dictionary<string, string> parameters)>();

	public static void onStartSession(string apiKey, bool initializeInAppPurchases, bool enableTestAds)
	{
		SessionApiKey = apiKey;
	}

	public static void logEvent(string eventName)
	{
		Events.Add((eventName, null));
	}

	// The game reuses and clears its dictionary, so a copy is kept.
	public static void logEvent(string eventName, Dictionary<string, string> parameters)
	{
		Events.Add((eventName, new Dictionary<string, string>(parameters)));
	}
}
