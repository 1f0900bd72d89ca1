/*
 * Sends game analytics events to two services, Flurry and Swrve, through one component instance
 * that the static Get property returns. Awake registers the first instance and starts the Flurry
 * session, and any later copy destroys itself. The typed Log helpers each fill one shared static
 * dictionary with a single key/value pair and pass it to LogParameterizedEvent. That method
 * forwards the event name to Flurry, then to Swrve if the Swrve SDK reports it is initialised.
 * Update also drives a timer that fires every three seconds of game time.
 */
using System.Collections.Generic;
using UnityEngine;

// Wraps Flurry and provides us with a single place where we can track analtyics events
// and decide which framework to send them to (Flurry or Swrve)
public class AnalyticsManager : CalletorBehaviour
{ 
	/// <summary>
	/// Seconds of accumulated Time.deltaTime between periodic triggers in PeriodicEventTrigger.
	/// </summary>
	const float PLAYER_POSITION_TRIGGER_INTERVAL = 3.0f;
	
	
	// A category string that stores the name of the dinosaur whoose play button where pressed
	const string PLAY_PRESSED_CATEGORY = "Play Pressed";
	// A category string that stores the Berry Blaster Colour
	const string BERRY_COLOUR_CATEGORY = "Berry Colour";
	// A category string that stores the Berry Blaster Decal
	const string BERRY_DECAL_CATEGORY = "Berry Decal";
	
	/// <summary>
	/// Used as the single parameter name by LogHatchedDinoEvent, as PIN_CATEGORY is by LogPin.
	/// </summary>
	const string HATCHED_CATEGORY = "Hatched";
	
	const string PIN_CATEGORY = "Pin";
	
	const string PARENT_CORNER_GAME_LENGTH = "GameLength";
	const string PARENT_CORNER_EMAIL_ADDRESS_NOTIFICATION = "EmailAddressNotification";
	const string PARENT_CORNER_SHARE = "Share";

	const string PLAYER_AGE_SETTING = "AgeSetting";
	

	/// <summary>
	/// Set by the first Awake and returned by Get, so Get returns null until an instance has woken.
	/// </summary>
	private static AnalyticsManager mInstance = null;
	/// <summary>
	/// Shared by every instance and reused by all the helper methods. Each helper clears it and
	/// adds one entry before logging, so it only ever holds the most recent call's parameter.
	/// </summary>
	private static Dictionary<string,string> mParameters = new Dictionary<string, string>();
	
	/// <summary>
	/// Seconds gathered since the last periodic trigger; it resets to zero once it reaches the
	/// interval.
	/// </summary>
	float mCurrentPlayerPositionTime = 0.0f;
		
	
	bool mIsInitialised = false;

	
// Self accessor
	public static AnalyticsManager Get
	{
		get
		{
			return mInstance;
		}
	}
	
	protected override void Awake()
    {
        base.Awake();
		
		DebugUtils.LogMessage( MessageFilter.Analytics, "Analytics Constructor.");
			
		// A second instance destroys only this component and returns before it can overwrite
		// mInstance or start another Flurry session.
		if ( mInstance != null && mInstance != this ) 
		{ 
			DebugUtils.LogWarning("AnalyticsManager - we were instantiating a second copy of AnalyticsManager, so destroying this instance");
			DestroyImmediate( this, true );
			return; 
		} 
		mInstance = this;
		
		// Start flurry...
		InitFlurry();
	}
	
	
	/// <summary>
	/// Always takes the Android path, and the session key comes from
	/// ApplicationSpecific.GetFlurrySessionKey.
	/// </summary>
	void InitFlurry()
	{
		
		DebugUtils.LogMessage( MessageFilter.Analytics, "AnalyticsManager.InitFlurry...");
		
		InitFlurryAndroid();
	}
	
	void InitFlurryiOS()
	{
	}
	
	void InitFlurryAndroid()
	{
	    DebugUtils.LogMessage( MessageFilter.Analytics, "AnalyticsManager.InitFlurryAndroid:");
	    FlurryAndroid.onStartSession(ApplicationSpecific.GetFlurrySessionKey(), false, false);
	    DebugUtils.LogMessage( MessageFilter.Analytics, "Done.");
	}
	
	void Update()
	{
		PeriodicEventTrigger();
	}
	
	
	/// <summary>
	/// The enum name is the event name for both services. Flurry is called before the Swrve check,
	/// so the Flurry event is still sent when Swrve is not initialised.
	/// </summary>
	public void LogEvent( eAnalyticEventType analyticEventType )
	{		
		DebugUtils.LogMessage( MessageFilter.Analytics, "AnalyticsManager:LogEvent: analyticEventType: " + analyticEventType );
		
		// Send Flurry Event...
		FlurryAndroid.logEvent( analyticEventType.ToString() );
		
		// Send Swrve Event...
		if ( SwrveComponent.Instance.SDK.Initialised == false ) 
		{
			DebugUtils.LogError( "EEK! LogEvent: Swrve not initialised!");
			return;
		}
		SwrveComponent.Instance.SDK.NamedEvent( analyticEventType.ToString() );
	}
		
	/// <summary>
	/// Routes events the same way as LogEvent but adds a parameter map, which is the shared
	/// mParameters when a helper below is the caller.
	/// </summary>
	public void LogParameterizedEvent( eAnalyticEventType analyticEventType, Dictionary<string,string> parameters )
	{
		DebugUtils.LogMessage( MessageFilter.Analytics, "AnalyticsManager:LogParameterizedEvent: analyticEventType: " + analyticEventType );
		
		// Send Flurry Event...
		FlurryAndroid.logEvent( analyticEventType.ToString(), parameters );
		
		// Send Swrve Event...
		if ( SwrveComponent.Instance.SDK.Initialised == false ) 
		{
			DebugUtils.LogError( "EEK! LogParameterizedEvent: Swrve not initialised!");
			return;
		}
		SwrveComponent.Instance.SDK.NamedEvent( analyticEventType.ToString(), parameters );
	}
	
	public void LogTaleEvent( eTaleType chosenTaleType, string chapterTitle )
	{
		DebugUtils.LogMessage( MessageFilter.Analytics, "AnalyticsManager:LogTaleEvent: chosenTaleType:" + chosenTaleType + " chapterTitle: " + chapterTitle);
		
		mParameters.Clear();
		// The chapter title is the key and the tale type is the value, so each chapter shows up as
		// its own parameter name. A null chapterTitle makes Add throw, because it is used as the
		// key.
		mParameters.Add( chapterTitle, chosenTaleType.ToString());
		// Goes through the static Get rather than this, so the registered instance is the one that
		// sends the event.
		Get.LogParameterizedEvent( eAnalyticEventType.TALE_Started, mParameters );
	}
	
	public void LogTaleEndedSuccessfully( Chapter chapter )
	{
		mParameters.Clear();
		// Records the chapter's action count under the chapter title; for example, a count of 12
		// is sent as the string "12".
		mParameters.Add( chapter.chapterTitle, chapter.actionCount.ToString());
		Get.LogParameterizedEvent( eAnalyticEventType.TALE_Ended_Sucessfully, mParameters );
	}
	
	public void LogPlayEvent( PlayerManager.DinosaurType dinosaurType )
	{
		mParameters.Clear();
		mParameters.Add( PLAY_PRESSED_CATEGORY, dinosaurType.ToString());
		Get.LogParameterizedEvent( eAnalyticEventType.PLAY_MENU_Play, mParameters );
	}
	
	public void LogBerryBlasterColourEvent( BerryColor berryColor )
	{
		mParameters.Clear();
		mParameters.Add( BERRY_COLOUR_CATEGORY, berryColor.ToString());
		Get.LogParameterizedEvent( eAnalyticEventType.BERRY_BLASTER_Colour, mParameters );
	}
	
	public void LogBerryBlasterDecalEvent( string decal )
	{
		mParameters.Clear();
		mParameters.Add( BERRY_DECAL_CATEGORY, decal);
		Get.LogParameterizedEvent( eAnalyticEventType.BERRY_BLASTER_Decal, mParameters );
	}
	
	public void LogHatchedDinoEvent( PlayerManager.DinosaurType dinosaurType )
	{
		mParameters.Clear();
		mParameters.Add( HATCHED_CATEGORY, dinosaurType.ToString());
		Get.LogParameterizedEvent( eAnalyticEventType.GAMEPLAY_HatchedDino, mParameters );
	}
	
	public void LogPin( string pinEvent )
	{
		mParameters.Clear();
		mParameters.Add( PIN_CATEGORY, pinEvent);
		Get.LogParameterizedEvent( eAnalyticEventType.GAMEPLAY_PinTriggered, mParameters );
	}
	
	public void LogParentCornerGameTime( AdultSettingsSerialized.GameLengthPreset gameLengthPreset )
	{
		mParameters.Clear();
		mParameters.Add( PARENT_CORNER_GAME_LENGTH, gameLengthPreset.ToString() );
		Get.LogParameterizedEvent( eAnalyticEventType.PARENT_CORNER_GameTime, mParameters );
	}
	
	public void LogPlayerAgeSetting( int age )
	{
		mParameters.Clear();
		mParameters.Add( PLAYER_AGE_SETTING, age.ToString() );
		Get.LogParameterizedEvent( eAnalyticEventType.PLAYER_AgeSetting, mParameters );
	}
	
	
	/// <summary>
	/// On the frame the timer reaches three seconds, it resets and returns without adding that
	/// frame's deltaTime. For example, with 0.5 s frames the timer reads 3.0 after six frames and
	/// the seventh frame resets it, so triggers land every seven frames.
	/// </summary>
	void PeriodicEventTrigger()
	{
		if ( mCurrentPlayerPositionTime >= PLAYER_POSITION_TRIGGER_INTERVAL )
		{
			mCurrentPlayerPositionTime = 0.0f;
			
			PlayerManager playerManager = PlayerManager.Get();
			// With no player manager the timer has already been reset, so the next attempt waits
			// another full interval.
			if ( playerManager == null ) return;
			
			
			
			DinoBehavior player = playerManager.PlayerBehavior;
		
			string dinoTypeStr = player.DinosaurType.ToString();
			
			string dinoFeelingStr = player.CurrentFeeling().ToString();
			
			Vector3 position = player.transform.position;
			return;
		}
		
		mCurrentPlayerPositionTime += Time.deltaTime;
	}
}
