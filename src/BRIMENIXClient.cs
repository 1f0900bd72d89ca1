using System;
using System.Text;
using System.Collections;
using System.Collections.Generic;
using Pathfinding.Serialization.JsonFx;
using UnityEngine;

[System.Serializable]
public class Greeting
{
	public string textualGreeting;
	public string phoneticGreeting;
}

/// <summary>
/// Shape of the anonymous-token reply; the client reads these keys by hand instead.
/// </summary>
[System.Serializable]
public class BRIMENIXGetAnonymousPlayerTokenResponse
{
	public string CalletorID;
	public bool anonymous;
}

/// <summary>
/// Singleton client for the conversational service; every request runs as a coroutine and toggles
/// mCommunication around its web call.
/// </summary>
public class BRIMENIXClient : CalletorBehaviour
{
	private const string BRIMENIX_PRODUCTION_DEVELOPER_TOKEN = "YOUR_PRODUCTION_DEVELOPER_TOKEN";
	private const string BRIMENIX_DEVELOPMENT_DEVELOPER_TOKEN = "YOUR_DEVELOPMENT_DEVELOPER_TOKEN";
	private const string BRIMENIX_DEVELOPMENT_HOSTNAME = "https://dev.conversation.example/";
	private const string BRIMENIX_STAGING_HOSTNAME = "https://staging.conversation.example/";
	private const string BRIMENIX_PRODUCTION_HOSTNAME = "https://prod.conversation.example/";

	private static string BRIMENIX_APPLICATION_IDENTIFIER = "DinoTales";
	private static string BRIMENIX_DIFFICULTY_YOUNG = "Easy";
	private static string BRIMENIX_DIFFICULTY_OLD = "Moderate";

	private static string BRIMENIX_JSON_TEXT = "text";
	private static string BRIMENIX_JSON_EVENT = "event";
	private static string BRIMENIX_JSON_DATA = "data";
	private static string BRIMENIX_JSON_GAME_PROFILE = "gameProfile";
	private static string BRIMENIX_JSON_LEVEL_OF_DIFFICULTY = "levelOfDifficulty";
	
	private static BRIMENIXClient sKCM;
	
	/// <summary>
	/// These two fields always point at the production host, whatever GetBrimenixHostName returns.
	/// </summary>
	private const string mSSOUrl = BRIMENIX_PRODUCTION_HOSTNAME + "brimenix-web-brimenix/sso";
	private const string mQueryUrl = BRIMENIX_PRODUCTION_HOSTNAME + "conversation-service/brimenix";

	private bool isDebugBuild;
	public string PlayerToken;

	public float mRetryDelay; //In seconds (realtime)
	public float mRetryCount; //Number of times to automatically retry on failure
	public bool mCommunication;

	private string mPlayerToken;
	private string mAuthKey;
	
	private int mCurrentAttempt;
	
	public delegate void OnReply(BRIMENIXReply xResponse);
	OnReply mReplyFunc;
	
	public delegate void AUTHENTICATE_RESPONSE_CALLBACK(string error);
	public delegate void GET_ANONYMOUS_PLAYER_TOKEN_RESPONSE_CALLBACK(string playerToken, bool isAnonymous, string error);
	public delegate void GET_NORMAL_PLAYER_TOKEN_RESPONSE_CALLBACK(string playerToken, bool isAnonymous, string error);
	public delegate void QUERY_CALLBACK(BRIMENIXResponse response, string error);
	public delegate void PLAYER_TOKEN_CONVERSION_CALLBACK(string error);
	public delegate void REPORT_GAME_EVENT_CALLBACK(string error);
	public delegate void SHOW_GAME_EVENT_CALLBACK(string error);
	public delegate void LIST_GAME_EVENTS_CALLBACK(string error);
	
	/// <summary>
	/// Request an Authentication code from BRIMENIX
	/// </summary>
	/// <returns>Flow control for coroutine</returns>
	/// <param name="playerToken">Player token received from the BRIMENIX sign-in dialog</param>
	/// <param name="callback">Callback to invoke on authentication response</param>
	private IEnumerator RequestAuthentication(string playerToken, AUTHENTICATE_RESPONSE_CALLBACK callback)
	{
		// Stays empty if the block is skipped, so the caller sees success with no request made.
		string error = string.Empty;
		bool authenticationSupported = true;
		
		if (authenticationSupported)
		{
			mCommunication = true;
			
			string url = GetAuthenticationUrl();

			UTF8Encoding encoding = new UTF8Encoding();

			string devToken = GetBrimenixDeveloperToken();

			// Basic auth pairs the developer token with the player token as user and password.
			string authData = devToken + ":" + playerToken;

			Dictionary<string, object> data = new Dictionary<string, object>();
			// The body is an empty JSON object; only the Authorization header carries data.
			string postData = JsonWriter.Serialize(data);

			Dictionary<string, string> headers = new Dictionary<string, string>();
			headers.Add("Authorization", "Basic " + Convert.ToBase64String(System.Text.Encoding.ASCII.GetBytes(authData)));
			
			WWW www = new WWW(url, encoding.GetBytes(postData), headers);
			yield return www;
			error = www.error;
			
			mCommunication = false;
		}
		
		if (callback != null)
		{
			// The callback runs before PlayerToken is set, so it cannot read the new token yet.
			callback(error);
		}

		// Only an exact null counts as success here; an empty error string does not store the
		// token.
		if (error == null)
		{
			PlayerToken = playerToken;
		}
	}

	/// <summary>
	/// Get an anonymous player token from BRIMENIX
	/// </summary>
	/// <returns>Flow control for coroutine</returns>
	/// <param name="callback">Callback to invoke on player token response</param>
	private IEnumerator RequestAnonymousPlayerToken(GET_ANONYMOUS_PLAYER_TOKEN_RESPONSE_CALLBACK callback)
	{
		mCommunication = true;
		
		string url = GetAnonymousPlayerTokenUrl();

		UTF8Encoding encoding = new UTF8Encoding();

		string devToken = GetBrimenixDeveloperToken();

		// With no player yet, the developer token serves as both halves of the credential.
		string authData = devToken + ":" + devToken;

		Dictionary<string, object> data = new Dictionary<string, object>();
		string postData = JsonWriter.Serialize(data);

		Dictionary<string, string> headers = new Dictionary<string, string>();
		headers.Add("Authorization", "Basic " + Convert.ToBase64String(System.Text.Encoding.ASCII.GetBytes(authData)));
			
		WWW www = new WWW(url, encoding.GetBytes(postData), headers);
		yield return www;

		mCommunication = false;

		string playerToken = string.Empty;
		bool isAnonymous = false;

		// Keys absent from the reply leave the token empty and the flag false; the caller treats
		// an empty token as failure.
		if (string.IsNullOrEmpty(www.error))
		{
			Dictionary<string, object> res = (Dictionary<string, object>)JsonReader.Deserialize(www.text);

			if (res.ContainsKey("CalletorID"))
			{
				object o = null;
				res.TryGetValue("CalletorID", out o);
				playerToken = (string)o;
			}

			if (res.ContainsKey("anonymous"))
			{
				object o = null;
				res.TryGetValue("anonymous", out o);
				// Throws if the server sends anything but a JSON boolean here.
				isAnonymous = (bool)o;
			}
		}

		if (callback != null)
		{
			callback(playerToken, isAnonymous, www.error);
		}
	}

	/// <summary>
	/// Get a normal player token from BRIMENIX
	/// </summary>
	/// <returns>Flow control for coroutine</returns>
	/// <param name="callback">Callback to invoke on player token response</param>
	/// <param name="username">Username for the player</param>
	/// <param name="password">Password for the player</param>
	private IEnumerator RequestNormalPlayerToken(string username, string password, GET_NORMAL_PLAYER_TOKEN_RESPONSE_CALLBACK callback)
	{
		mCommunication = true;
		
		string url = GetNormalPlayerTokenUrl();

		UTF8Encoding encoding = new UTF8Encoding();

		string devToken = GetBrimenixDeveloperToken();

		// Player credentials go in Basic auth, and the developer token rides in the query string
		// instead.
		string authData = username + ":" + password;

		WWWForm form = new WWWForm();
		// Placeholder field so the form yields a POST body and form headers.
		form.AddField("name", "value");

		Hashtable headers = form.headers;
		headers.Add("Authorization", "Basic " + Convert.ToBase64String(System.Text.Encoding.ASCII.GetBytes(authData)));

		url = url + "?token=" + devToken;

		WWW www = new WWW(url, form.data, headers);
		yield return www;

		mCommunication = false;

		string playerToken = string.Empty;
		bool isAnonymous = false;

		if (string.IsNullOrEmpty(www.error))
		{
			Dictionary<string, object> res = (Dictionary<string, object>)JsonReader.Deserialize(www.text);

			// This endpoint spells the key with a hyphen, unlike the anonymous reply.
			if (res.ContainsKey("Calletor-ID"))
			{
				object o = null;
				res.TryGetValue("Calletor-ID", out o);
				playerToken = (string)o;
			}
			if (res.ContainsKey("anonymous"))
			{
				object o = null;
				res.TryGetValue("anonymous", out o);
				isAnonymous = (bool)o;
			}
		}

		if (callback != null)
		{
			callback(playerToken, isAnonymous, www.error);
		}
	}
				
	private IEnumerator RequestConversation(string message, QUERY_CALLBACK callback)
	{
		mCommunication = true;

		DebugUtils.LogMessage("Querying BRIMENIX: " + message);
		
		string url = GetConversationUrl();

		UTF8Encoding encoding = new UTF8Encoding();

		string devToken = GetBrimenixDeveloperToken();

		// Uses whatever PlayerToken holds; before authentication succeeds it is null and the
		// password half is empty.
		string authData = devToken + ":" + PlayerToken;

		Dictionary<string, object> json_data = new Dictionary<string, object>();
		json_data.Add(BRIMENIX_JSON_GAME_PROFILE, BRIMENIX_APPLICATION_IDENTIFIER);

		// Younger players get "Easy"; every other band, including unknown ones, gets "Moderate".
		ProfileAgeBands ageBand = UserProfileManager.Get.FetchActiveProfile().GetAgeBand();
		string useLevelOfDifficulty;
		if (ageBand == ProfileAgeBands.Younger)
		{
			useLevelOfDifficulty = BRIMENIX_DIFFICULTY_YOUNG;
		}
		else
		{
			useLevelOfDifficulty = BRIMENIX_DIFFICULTY_OLD;
		}
		json_data.Add(BRIMENIX_JSON_LEVEL_OF_DIFFICULTY, useLevelOfDifficulty);

		Dictionary<string, object> json_event = new Dictionary<string, object>();
		json_event.Add(BRIMENIX_JSON_DATA, json_data);

		// Resulting body: {"text": message, "event": {"data": {"gameProfile": ...,
		// "levelOfDifficulty": ...}}}.
		Dictionary<string, object> json_request = new Dictionary<string, object>();
		json_request.Add(BRIMENIX_JSON_TEXT, message);
		json_request.Add(BRIMENIX_JSON_EVENT, json_event);

		string postData = JsonWriter.Serialize(json_request);

		DebugUtils.LogMessage("Sending BRIMENIX message:");
		DebugUtils.LogMessage(string.Empty + postData);

		Dictionary<string, string> headers = new Dictionary<string, string>();
		headers.Add("Authorization", "Basic " + Convert.ToBase64String(System.Text.Encoding.ASCII.GetBytes(authData)));
		headers.Add("Content-Type", "application/json");
		
		string s = postData;
		WWW www = new WWW(url, encoding.GetBytes(s), headers);
		yield return www;

		mCommunication = false;

		// Stays null on any transport error, so callbacks must check the error first.
		BRIMENIXResponse responseData = null;
		if (string.IsNullOrEmpty(www.error))
		{
			responseData = JsonReader.Deserialize<BRIMENIXResponse>(www.text);
			DebugUtils.Log(www.text);
		}

		if (callback != null)
		{
			callback(responseData, www.error);
		}
	}

	/// <summary>
	/// Convert an anonymous player into a normal user
	/// </summary>
	/// <returns>Flow control for coroutine</returns>
	/// <param name="callback">Callback to invoke on player token conversion response</param>
	/// <param name="username">Username for the player</param>
	/// <param name="password">Password for the player</param>
	/// <param name="email">Email for the player</param>
	/// <param name="firstName">First name for the player</param>
	/// <param name="lastName">Last name for the player</param>
	/// <param name="birthYear">(Optional) Birth year of the player</param>
	/// <param name="passwordHint">(Optional) Password hint for the player</param>
	private IEnumerator RequestPlayerTokenConversion(
		string username, string password, string email, string firstName, string lastName, string birthYear, string passwordHint,
		PLAYER_TOKEN_CONVERSION_CALLBACK callback)
	{
		mCommunication = true;
		
		string url = GetConvertPlayerTokenUrl();

		UTF8Encoding encoding = new UTF8Encoding();

		string devToken = GetBrimenixDeveloperToken();

		string authData = devToken + ":" + PlayerToken;

		Dictionary<string, object> data = new Dictionary<string, object>();
		data.Add("username", username);
		data.Add("password", password);
		data.Add("email", email);
		data.Add("firstName", firstName);
		data.Add("lastName", lastName);

		// Optional fields are omitted from the JSON entirely when null rather than sent as null.
		if (birthYear != null)
		{
			data.Add("birthYear", birthYear);
		}
		if (passwordHint != null)
		{
			data.Add("passwordHint", passwordHint);
		}

		string postData = JsonWriter.Serialize(data);

		Dictionary<string, string> headers = new Dictionary<string, string>();
		headers.Add("Authorization", "Basic " + Convert.ToBase64String(System.Text.Encoding.ASCII.GetBytes(authData)));
		headers.Add("Content-Type", "application/json");
		
		WWW www = new WWW(url, encoding.GetBytes(postData), headers);
		yield return www;
		
		mCommunication = false;

		if (callback != null)
		{
			callback(www.error);
		}
	}

	/// <summary>
	/// Ask BRIMENIX to record a game event
	/// </summary>
	/// <returns>Flow control for coroutine</returns>
	/// <param name="callback">Callback to invoke on report game event response</param>
	/// <param name="app">The game identifier</param>
	/// <param name="type">The type of event to record</param>
	/// <param name="data">(Optional) The event data to record</param>
	private IEnumerator RequestReportGameEvent(string app, string type, Dictionary<string, object> data, REPORT_GAME_EVENT_CALLBACK callback)
	{
		mCommunication = true;
		
		string url = GetReportGameEventUrl();

		UTF8Encoding encoding = new UTF8Encoding();

		string devToken = GetBrimenixDeveloperToken();

		string authData = devToken + ":" + PlayerToken;

		Dictionary<string, object> dic = new Dictionary<string, object>();
		dic.Add("app", app);
		dic.Add("type", type);

		// With no data the body carries only app and type.
		if (data != null)
		{
			dic.Add("data", data);
		}

		string postData = JsonWriter.Serialize(dic);

		Dictionary<string, string> headers = new Dictionary<string, string>();
		headers.Add("Authorization", "Basic " + Convert.ToBase64String(System.Text.Encoding.ASCII.GetBytes(authData)));
		headers.Add("Content-Type", "application/json");
		
		WWW www = new WWW(url, encoding.GetBytes(postData), headers);
		yield return www;
		
		mCommunication = false;

		if (callback != null)
		{
			callback(www.error);
		}
	}

	/// <summary>
	/// Ask BRIMENIX to show a game event
	/// </summary>
	/// <returns>Flow control for coroutine</returns>
	/// <param name="eventId">The event id to show</param>
	/// <param name="callback">Callback to invoke on show game event response</param>
	private IEnumerator RequestShowGameEvent(
		string eventId, SHOW_GAME_EVENT_CALLBACK callback)
	{
		mCommunication = true;
		
		string url = GetShowGameEventUrl();

		UTF8Encoding encoding = new UTF8Encoding();

		string devToken = GetBrimenixDeveloperToken();

		string authData = devToken + ":" + devToken;

		Dictionary<string, string> headers = new Dictionary<string, string>();
		// This header carries the token pair as Basic auth, like the other endpoints.
		headers.Add("Authorization", "Basic " + Convert.ToBase64String(System.Text.Encoding.ASCII.GetBytes(authData)));
		headers.Add("Content-Type", "application/json");

		// The event id is appended as a path segment without escaping.
		url = url + eventId;

		// A null body makes WWW issue a GET.
		WWW www = new WWW(url, null, headers);
		yield return www;

		mCommunication = false;

		if (callback != null)
		{
			callback(www.error);
		}
	}

	/// <summary>
	/// Ask BRIMENIX to list game events
	/// </summary>
	/// <returns>Flow control for coroutine</returns>
	/// <param name="callback">Callback to invoke on listing game events response</param>
	/// <param name="app">The game identifier</param>
	/// <param name="fromDate">List events that took place after this time</param>
	/// <param name="toDate">List events that took place before this time</param>
	/// <param name="skipNumber">(Optional) The number of events to skip</param>
	/// <param name="limitNumber">(Optional) The maximum number of events to return</param>
	/// <param name="userId">(Optional) The user id to list events for</param>
	private IEnumerator RequestListGameEvents(string app, string fromDate, string toDate, int skipNumber, int limitNumber, string userId, LIST_GAME_EVENTS_CALLBACK callback)
	{
		mCommunication = true;
		
		string url = GetListGameEventsUrl();

		UTF8Encoding encoding = new UTF8Encoding();

		string devToken = GetBrimenixDeveloperToken();

		string authData = devToken + ":" + devToken;

		Dictionary<string, string> headers = new Dictionary<string, string>();
		headers.Add("Authorization", "Basic " + Convert.ToBase64String(System.Text.Encoding.ASCII.GetBytes(authData)));
		headers.Add("Content-Type", "application/json");

		// Query values are concatenated unescaped, so dates or ids containing & or spaces alter
		// the URL.
		url = url + "?";
		
		url = url + "a=" + app;
      
        url = url + "&";

		url = url + "f=" + fromDate;

        url = url + "&";

		url = url + "t=" + toDate;

		// -1 marks an omitted paging parameter; any other value, including 0, is sent.
		if (skipNumber != -1)
		{
			url = url + "&";
			url = url + "s=" + skipNumber.ToString();
		}

		if (limitNumber != -1)
		{
			url = url + "&";
			url = url + "l=" + limitNumber.ToString();
		}

		if (userId != null)
		{
			url = url + "&";
			url = url + "u=" + userId;
		}
        
		WWW www = new WWW(url, null, headers);
		yield return www;

		mCommunication = false;

		if (callback != null)
		{
			callback(www.error);
		}
	}

	/// <summary>
	/// Returns null until some instance has run Awake.
	/// </summary>
	public static BRIMENIXClient Get()
	{
		return sKCM;
	}
	
	public string GetBrimenixDeveloperToken()
	{
		return BRIMENIX_PRODUCTION_DEVELOPER_TOKEN;
	}

	public string GetBrimenixHostName()
	{
		// isDebugBuild is never assigned here, so it stays false and the production host is
		// returned.
		if (isDebugBuild)
		{
			return BRIMENIX_DEVELOPMENT_HOSTNAME;
		}
		return BRIMENIX_PRODUCTION_HOSTNAME;
	}

	private string GetAuthenticationUrl()
	{
		// Authentication posts to the bare host root, not a service path.
		return BRIMENIX_PRODUCTION_HOSTNAME;
	}

	private string GetAnonymousPlayerTokenUrl()
	{
		return GetBrimenixHostName() + "conversation-service/kid/anonymous";
	}

	private string GetNormalPlayerTokenUrl()
	{
		return GetBrimenixHostName() + "conversation-service/kid";
	}

	private string GetConversationUrl()
	{
		return GetBrimenixHostName() + "conversation-service/v2/brimenix";
	}

	private string GetConvertPlayerTokenUrl()
	{
		return GetBrimenixHostName() + "conversation-service/converter";
	}

	private string GetReportGameEventUrl()
	{
		return GetBrimenixHostName() + "conversation-service/events";
	}

	private string GetShowGameEventUrl()
	{
		return GetBrimenixHostName() + "conversation-service/events/";
	}

	private string GetListGameEventsUrl()
	{
		return GetBrimenixHostName() + "conversation-service/events";
	}

	protected override void Awake()
	{
		base.Awake();
		// Keeps the first instance; a later duplicate removes only this component, not its
		// GameObject.
		if (sKCM != null && sKCM != this)
		{
			DebugUtils.LogWarning("BRIMENIXCommunicationManager - we were instantiating a second copy of BRIMENIXCommunicationManager, so destroying this instance");
			DestroyImmediate(this, true);
		}
		else
		{
			sKCM = this;
		}
	}

	/// <summary>
	/// Reports a usable cache only when a non-empty token is stored; a missing flag means not
	/// anonymous.
	/// </summary>
	private bool GetDeviceCachedPlayerToken(ref string playerToken, ref bool isAnonymous)
	{
		if (!PlayerPrefs.HasKey("player-token"))
		{
			return false;
		}

		playerToken = PlayerPrefs.GetString("player-token");
		if (playerToken == string.Empty)
		{
			return false;
		}

		isAnonymous = false;
		if (PlayerPrefs.HasKey("player-token-is-anonymous"))
		{
			// Stored as 1 or 0 because PlayerPrefs has no bool type.
			isAnonymous = PlayerPrefs.GetInt("player-token-is-anonymous") == 1;
		}

		return true;
	}

	/// <summary>
	/// Returns false and writes nothing for a null token; an empty one is still stored.
	/// </summary>
	private bool CachePlayerToken(string playerToken, bool isAnonymous)
	{
		if (playerToken == null)
		{
			return false;
		}

		PlayerPrefs.SetString("player-token", playerToken);
		PlayerPrefs.SetInt("player-token-is-anonymous", isAnonymous ? 1 : 0);
		return true;
	}

	private void HandleGetAnonymousPlayerTokenResponseError(string error)
	{
		if (error == null)
		{
			error = "Unknown error";
		}
		DebugUtils.LogError("HandleGetAnonymousPlayerTokenResponseError: " + error);
	}

	/// <summary>
	/// Success and failure both end here with no further action.
	/// </summary>
	private void OnAuthenticationResponse(string error)
	{
		DebugUtils.LogMessage("OnAuthenticationResponse");
		if (error != null)
		{
			return;
		}
	}

	private void OnGetAnonymousPlayerTokenResponse(string playerToken, bool isAnonymous, string error)
	{
		DebugUtils.LogMessage("OnGetAnonymousPlayerTokenResponse");
		if (error != null)
		{
			HandleGetAnonymousPlayerTokenResponseError(error);
			return;
		}

		// Guards against a reply that succeeded but lacked the id key.
		if (playerToken == string.Empty)
		{
			HandleGetAnonymousPlayerTokenResponseError("Missing player-token");
			return;
		}

		// Cached before authenticating, so the next launch reuses this token even if
		// authentication fails.
		CachePlayerToken(playerToken, isAnonymous);
		Authenticate(playerToken, OnAuthenticationResponse);
	}

	/// <summary>
	/// Reuses a cached token when present, otherwise fetches an anonymous one, which then
	/// authenticates.
	/// </summary>
	private void Start()
	{
		string playerToken = string.Empty;
		bool isAnonymous = false;
		bool useCache = GetDeviceCachedPlayerToken(ref playerToken, ref isAnonymous);

		if (useCache)
		{
			Authenticate(playerToken, OnAuthenticationResponse);
		}
		else
		{
			GetAnonymousPlayerToken(OnGetAnonymousPlayerTokenResponse);
		}
	}

	/// <summary>
	/// Request authentication from the BRIMENIX server
	/// </summary>
	/// <param name="playerToken">Player token received from the BRIMENIX sign-in dialog</param>
	/// <param name="callback">Callback to invoke on authentication response</param>
	public void Authenticate(string playerToken, AUTHENTICATE_RESPONSE_CALLBACK callback)
	{
		StartCoroutine(RequestAuthentication(playerToken, callback));
	}

	/// <summary>
	/// Ask the server for an anonymous player token
	/// </summary>
	/// <param name="callback">Callback to invoke on player token response</param>
	public void GetAnonymousPlayerToken(GET_ANONYMOUS_PLAYER_TOKEN_RESPONSE_CALLBACK callback)
	{
		StartCoroutine(RequestAnonymousPlayerToken(callback));
	}

	/// <summary>
	/// Ask the server for a normal player token
	/// </summary>
	/// <param name="callback">Callback to invoke on player token response</param>
	/// <param name="username">Username for the player</param>
	/// <param name="password">Password for the player</param>
	public void GetNormalPlayerToken(GET_NORMAL_PLAYER_TOKEN_RESPONSE_CALLBACK callback, string username, string password)
	{
		StartCoroutine(RequestNormalPlayerToken(username, password, callback));
	}

	/// <summary>
	/// Ask BRIMENIX to answer to a message
	/// </summary>
	/// <param name="message">The input message</param>
	/// <param name="callback">Callback to invoke on query response</param>
	public void Query(string message, QUERY_CALLBACK callback = null)
	{
		StartCoroutine(RequestConversation(message, callback));
	}

	/// <summary>
	/// Convert an anonymous player to a normal user
	/// </summary>
	/// <param name="callback">Callback to invoke on player token conversion response</param>
	/// <param name="username">Username for the player</param>
	/// <param name="password">Password for the player</param>
	/// <param name="email">Email for the player</param>
	/// <param name="firstName">First name for the player</param>
	/// <param name="lastName">Last name for the player</param>
	/// <param name="birthYear">(Optional) Birth year of the player</param>
	/// <param name="passwordHint">(Optional) Password hint for the player</param>
	public void ConvertAnonymousToPlayerToken(PLAYER_TOKEN_CONVERSION_CALLBACK callback, string username, string password, string email, string firstName, string lastName, string birthYear, string passwordHint)
	{
		StartCoroutine(RequestPlayerTokenConversion(username, password, email, firstName, lastName, birthYear, passwordHint, callback));
	}

	/// <summary>
	/// Ask BRIMENIX to record a game event
	/// </summary>
	/// <param name="callback">Callback to invoke on report game event response</param>
	/// <param name="app">The game identifier</param>
	/// <param name="type">The type of event to record</param>
	/// <param name="data">(Optional) The event data to record</param>
	public void ReportGameEvent(REPORT_GAME_EVENT_CALLBACK callback, string app, string type, Dictionary<string, object> data = null)
	{
		StartCoroutine(RequestReportGameEvent(app, type, data, callback));
	}

	/// <summary>
	/// Ask BRIMENIX to show a game event
	/// </summary>
	/// <param name="eventId">The event id to show</param>
	/// <param name="callback">Callback to invoke on show game event response</param>
	public void GetGameEvent(string eventId, SHOW_GAME_EVENT_CALLBACK callback)
	{
		StartCoroutine(RequestShowGameEvent(eventId, callback));
	}

	/// <summary>
	/// Ask BRIMENIX to list game events
	/// </summary>
	/// <param name="callback">Callback to invoke on listing game events response</param>
	/// <param name="app">The game identifier</param>
	/// <param name="fromDate">List events that took place after this time</param>
	/// <param name="toDate">List events that took place before this time</param>
	/// <param name="skipNumber">(Optional) The number of events to skip</param>
	/// <param name="limitNumber">(Optional) The maximum number of events to return</param>
	/// <param name="userId">(Optional) The user id to list events for</param>
	public void GetGameEvents(LIST_GAME_EVENTS_CALLBACK callback, string app, string fromDate, string toDate, int skipNumber = -1, int limitNumber = -1, string userId = null)
	{
		StartCoroutine(RequestListGameEvents(app, fromDate, toDate, skipNumber, limitNumber, userId, callback));
	}
}
