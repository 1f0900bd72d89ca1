/*
 * Declares speech functions linked into the app itself ("__Internal", as on iOS) for setup, voice
 * choice, speaking, pausing and state queries. Two static handlers forward native notifications to
 * events on Acapela.Get(): end of speech and the next word to be spoken.
 */
using UnityEngine;
using System.Runtime.InteropServices;

public class AcapelaBindingiOS 
{	
	[DllImport ("__Internal")]
	public static extern void acapelaSetup ();
	
	[DllImport ("__Internal")]
	public static extern void acapelaInitLicense ();
	
	[DllImport ("__Internal")]
	public static extern void acapelaInitSpeech (char[] voice);
	
	[DllImport ("__Internal")]
	public static extern void acapelaGetCurrentVoice (char[] voice, int voiceMaxSize);
	
	// Characters description code using UTF-8 (by default) or UTF-16 or ANSI
	[DllImport ("__Internal")]
	public static extern bool acapelaStartSpeakingString (byte[] stringToSpeak, int stringToSpeakLength);
	
	[DllImport ("__Internal")]
	public static extern void acapelaStopSpeaking ();
	
	[DllImport ("__Internal")]
	public static extern void acapelaPauseSpeakingImmediately ();
	
	[DllImport ("__Internal")]
	public static extern void acapelaPauseSpeakingAtEndOfWord ();
	
	[DllImport ("__Internal")]
	public static extern void acapelaPauseSpeakingAtEndOfSentence ();
	
	[DllImport ("__Internal")]
	public static extern void acapelaContinueSpeaking ();
	
	[DllImport ("__Internal")]
	public static extern bool acapelaIsSpeaking ();
	
	[DllImport ("__Internal")]
	public static extern bool acapelaIsPaused ();
	
    private static void acapelaDidFinishSpeaking (bool finished) 
    {
		DebugUtils.LogMessage ("CALLETOR-UNITY acapelaDidFinishSpeaking");
		DebugUtils.LogMessage (MessageFilter.Player, "acapelaDidFinishSpeaking()");
		// Event fires only when the native side reports speech finished, not when it ended
		// otherwise.
		if ( finished ) 
		{
			DebugUtils.LogMessage ("CALLETOR-UNITY acapelaDidFinishSpeaking: finished = " + finished );
			Acapela.Get().FireDidFinishSpeakingEvent ();
		}
    }
		
    private static void acapelaWillSpeakWord (int location, int length, char[] word) 
    {
		DebugUtils.LogMessage (MessageFilter.Player, "acapelaWillSpeakWord()");
		// Only location and length are copied into the event arguments.
		AcapelaWillSpeakWordEventArgs args = new AcapelaWillSpeakWordEventArgs ();
		args.Location = location;
		args.Length = length;
		
		Acapela.Get().FireWillSpeakWordEvent( args );
	}
}
