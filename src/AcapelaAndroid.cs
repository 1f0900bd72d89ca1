/*
 * Plays speech from a native text-to-speech library through Unity audio on Android. PrepareAcapela
 * gives the library the voices path, registers samplesCallBack and hands it MIDDLE_BUFFER to fill.
 * Speak passes the text in, resets the ring buffer and asks for a first chunk; each chunk reaches
 * samplesCallBack, which copies it into megaByteBuffer. OnAudioFilterRead drains that ring on the
 * audio thread, asks for more when it runs low, and sets mFinishSpeaking once it empties, which
 * Update turns into a main-thread call to AcapelaDone. Initialise must have run, and nothing
 * native happens in the editor.
 */
using UnityEngine;
using System.Runtime.InteropServices;

public class AcapelaAndroid : MonoBehaviour
{
	[DllImport ("acattsandroidlibrary")]
	private static extern int cShutdown ();
	
	[DllImport ("acattsandroidlibrary")]
	private static extern int cStop ();
	
	[DllImport ("acattsandroidlibrary")]
	private static extern void TestRun ();

	[DllImport ("acattsandroidlibrary")]
	private static extern void SetVoicesPath (char[] newText, int length);

	[DllImport ("acattsandroidlibrary")]
	private static extern void SetTextFromUnity (char[] newText, int length);

    [DllImport("acattsandroidlibrary")]
	private static extern void SetSoundBuffer (byte[] soundBuffer, int soundBufferSize);
    
    [DllImport("acattsandroidlibrary")]
	private static extern void SetSoundCallback (System.IntPtr functionPointer);
    
    delegate void BufferCallbackDelegate();
    /// <summary>
    /// Held in a field so the delegate stays reachable for as long as the native library keeps the
    /// function pointer made from it.
    /// </summary>
    private BufferCallbackDelegate myBufferCallbackDelegate;

    [DllImport("acattsandroidlibrary")]
	private static extern int GetBufferWriteLen ();
	
	//------------------------------------------------
	// Speak chunk by chunk
	//------------------------------------------------
	
	[DllImport ("acattsandroidlibrary")]
	private static extern int cSpeakBegin ();
	
	[DllImport ("acattsandroidlibrary")]
	private static extern int cSpeakIterate ();
	
	[DllImport ("acattsandroidlibrary")]
	private static extern void LoadVoices ();

	[DllImport ("acattsandroidlibrary")]
	private static extern int iIsSpeaking ();
	
	[DllImport ("acattsandroidlibrary")]
	private static extern int iVoicesLoaded ();
	
	
	/// <summary>
	/// Native library writes each chunk of 16-bit samples here; GetBufferWriteLen reports how many
	/// samples the last chunk holds.
	/// </summary>
	private byte[] MIDDLE_BUFFER = new byte[MIDDLE_BUFFER_SIZE];
	/// <summary>
	/// Ring of four chunks, 32768 bytes; megaRead and megaWrite are byte indices into it, and equal
	/// indices mean empty.
	/// </summary>
	private byte[] megaByteBuffer = new byte[MIDDLE_BUFFER_SIZE * 4];
	
	public AudioSource myAudioSource = null;

	private bool mGotAudioData;
	
	private int megaRead;
	private int megaWrite;
	private int totalSamplesWritten;
	private bool mReadyForReplayFromRam = false;
	private int mRamCounter;
	
	private bool mInitialised;

	private readonly object mBufferLock = new object();

	public static AcapelaAndroid Get
	{
		get
		{
			return sInstance; 
		}
	}
		
	private bool mFinishSpeaking = false;

	private const int MIDDLE_BUFFER_SAMPLES = 4096;
	/// <summary>
	/// 4096 samples at 2 bytes each gives 8192 bytes.
	/// </summary>
	private const int MIDDLE_BUFFER_SIZE = MIDDLE_BUFFER_SAMPLES * 2;

	private static AcapelaAndroid sInstance = null;

	// Use this for initialization
	private void Start ()
	{	
		// Set before the editor check, so Get works in the editor even though no native calls are
		// made.
		sInstance = this;

		if (Application.isEditor)
		{
			DebugUtils.LogMessage(MessageFilter.Scott, "START: Not doing acapela stuff, we're in the editor!");
			return;
		}

		Initialise();
	}

	public void Initialise()
	{
		if (Application.isEditor)
		{
			DebugUtils.LogMessage(MessageFilter.Scott, "INITIALISE: Not doing acapela stuff, we're in the editor!");
			return;
		}
		
		// Guard so voices are loaded and the callback registered only once.
		if (mInitialised)
		{		
			DebugUtils.LogMessage(MessageFilter.Scott, "INITIALISE: Not doing, we're already initialised!");
			return;
		}
		
		DebugUtils.LogMessage(MessageFilter.Scott, "KIM AA: INITIALISE: Preparing Acapela.");
		
		PrepareAcapela ();

		mInitialised = true;
	}

	private void PrepareAcapela ()
	{

		string voicepath = FilePaths.GetVoiceFolderPath();
		char	[] aVoicePath = voicepath.ToCharArray();
		
		DebugUtils.LogMessage(MessageFilter.Scott, "KIM AA: PrepareAcapela: VoicesPath: " + voicepath);
		
		// Characters go across with an explicit length rather than a terminator.
		SetVoicesPath(aVoicePath, voicepath.Length);
		
		LoadVoices ();
		
		SetupCallback ();
		
		// Registered after the callback, so the library has both where to write and whom to notify
		// before any speech starts.
		SetSoundBuffer (MIDDLE_BUFFER, MIDDLE_BUFFER_SIZE);
	}

	private void SetupCallback ()
	{
		DebugUtils.LogMessage(MessageFilter.Scott, "KIM AA: SetupCallback...");
		myBufferCallbackDelegate = new BufferCallbackDelegate (samplesCallBack);
		
		System.IntPtr intPtrDelegate = System.Runtime.InteropServices.Marshal.GetFunctionPointerForDelegate (myBufferCallbackDelegate);
		
		SetSoundCallback (intPtrDelegate);
		
		DebugUtils.LogMessage(MessageFilter.Scott, "KIM AA: SetupCallback Done.");
	}
	
	//------------------------------------------------
	// Send a text string from Unity
	//------------------------------------------------

	private void SetTextToSpeak (string myString)
	{	
		int nStrLen = myString.Length;
		char[] anArray = myString.ToCharArray();

		SetTextFromUnity (anArray, nStrLen);
	}

	private void Update ()
	{
		// Flag is raised on the audio thread; handling it here keeps AcapelaDone on the main
		// thread.
		if (mFinishSpeaking)
		{
			DebugUtils.LogMessage(MessageFilter.Scott, "KIM AA: mFinishSpeaking is TRUE");
			FinishedSpeaking (); 
		}
		
    }
	
	public void Speak (string toSpeak)
	{
		DebugUtils.LogMessage(MessageFilter.Scott, "KIM AA: Preparing to say: " + toSpeak);
		
		if (Application.isEditor)
		{
			DebugUtils.LogMessage(MessageFilter.Scott, "KIM AA: SPEAK: Not doing acapela stuff, we're in the editor!");
			return;
		}

		// This native call runs after the editor check above, so Speak does not reach the native
		// library in the editor.
		if (iVoicesLoaded() == 0)
		{
			DebugUtils.LogMessage(MessageFilter.Scott, "KIM AA: Voices not loaded. Trying AGAIN.");
			// Voices are retried even when not initialised; the initialised check comes after.
			LoadVoices ();
		}
		
		if (!mInitialised)
		{
			DebugUtils.LogMessage(MessageFilter.Scott, "KIM AA: EEK! Wasn't initialised! Not speaking: " + toSpeak);
			return;
		}

		// Audio thread reads the same indices under this lock, and cSpeakIterate is only called
		// while holding it.
		lock (mBufferLock)
		{
		int iIsSpeakingRes = iIsSpeaking ();
		if (iIsSpeakingRes != 0)
		{
			DebugUtils.LogMessage(MessageFilter.Scott, "KIM AA: ALREADY SPEAKING! - will try to stop.");
			// Current utterance is stopped before new text is set.
			cStop ();
		}
		
		SetTextToSpeak (toSpeak);

		cSpeakBegin ();
				
		// Reset after cSpeakBegin and before the first cSpeakIterate, so leftover samples are
		// dropped and the first chunk lands at index 0.
		megaRead = 0;
		megaWrite = 0;
		mFinishSpeaking = false;
		
		// When samples are ready, the callback will be called.
		DebugUtils.LogMessage(MessageFilter.Scott, "KIM AA: filling first buffer.");

		cSpeakIterate ();
		}

		DebugUtils.LogMessage(MessageFilter.Scott, "KIM AA: megaRead: " + megaRead + " / megaWrite: " + megaWrite);

		DebugUtils.LogMessage(MessageFilter.Scott, "KIM AA: Speech prepped and starting to say: " + toSpeak);
	}
	
	
	private void FinishedSpeaking ()
	{
		DebugUtils.LogMessage(MessageFilter.Scott, "KIM AA: FinishedSpeaking");

		BRIMENIXInteractionManager synthesiser = BRIMENIXInteractionManager.Get ();
		
		DebugUtils.LogMessage(MessageFilter.Scott, "KIM AA: Got brimenix reference.");

		if (synthesiser == null)
		{
			DebugUtils.LogMessage(MessageFilter.Scott, "KIM AA: EEK! BRIMENIX IS NULL!!");
		}
		else
		{
			DebugUtils.LogMessage(MessageFilter.Scott, "KIM AA: Calling AcapelaDone");

			synthesiser.AcapelaDone();
		}
		
		// Cleared whether or not the manager was found, so one drain raises one notification.
		mFinishSpeaking = false;

		DebugUtils.LogMessage(MessageFilter.Scott, "KIM AA: ~FinishedSpeaking");
	}
	
	void OnAudioFilterRead (float[] data, int channels)
	{
		lock (mBufferLock)
		{
		// Returning when empty also skips cSpeakIterate and the finish flag, so a finished
		// utterance is not signalled again.
		if (megaRead == megaWrite)
		{			
            return;
        }
        
		//---------------------------
		// Input	= Acapela output, Int16 source, 16K PCM Mono sound
		// Output	= Stereo sound, float, 44.1KHz?
		//
		// NOTE: "With stereo output the samples are interleaved in the order left, right, left, right..."
		//		 Each sample read from the buffer is written to every channel of the frame.
		//---------------------------	
		
		for (int i = 0; i < data.Length; i += channels)
		{	
			if (megaRead == megaWrite)
			{
				break;		// Buffer drained, stop reading.
			}
			
			// Wrap before reading; because the ring length and both indices stay even, the second
			// byte of a pair never runs past the end.
			if (megaRead >= megaByteBuffer.Length)
			{
				megaRead = 0;
			}
			
			// C# evaluates arguments left to right, so the first byte read is the low byte.
			float signal = bytesToFloat (megaByteBuffer[megaRead++], megaByteBuffer[megaRead++]);
			
			// Added to what is already in the buffer, mixing speech into the existing output.
			data[i] = data[i] + signal;		
			if (channels == 2)	data[i + 1] = data[i + 1] + signal;
		}
		
		//-------------------------------------
		// Asynchronously attempt to keep buffer filled with data
		//-------------------------------------
		int MIN_BUFLEN_AVAILABLE_BEFORE_CALLING_CSPEAKITERATE = MIDDLE_BUFFER_SIZE;	

		// Counts bytes, not samples: megaWrite 100, megaRead 32700 gives -32600, plus 32768 is
		// 168, below 8192, so another chunk is requested.
		int availableSamples = megaWrite - megaRead;

		if (availableSamples < 0)	availableSamples += megaByteBuffer.Length;

		if (availableSamples < MIN_BUFLEN_AVAILABLE_BEFORE_CALLING_CSPEAKITERATE)
		{	
			cSpeakIterate ();
		}

		// Still empty after the request means the callback delivered nothing, so speech is over.
		if (megaRead == megaWrite)
		{
			Debug.Log ("KIM AA: Finished speaking (mGotAudioData is 0 after a call to cSpeakIterate)");
			mFinishSpeaking = true;
		}
		}
	}	
	

	//------------------------------------------------
	// Called when audio is ready from cSpeakIterate
	//------------------------------------------------

	public void samplesCallBack ()
	{
		// Count is in 16-bit samples, so twice as many bytes are copied, wrapping at the end of
		// the ring.
		int iDataSamplesWrittenUInt16 = GetBufferWriteLen ();

		for (int x = 0; x < iDataSamplesWrittenUInt16 * 2; x++)	// We get a byte array with each time representing a 16-bit number, hence * 2.
		{
			if (megaWrite >= megaByteBuffer.Length)
			{
				megaWrite = 0;
			}
			
			megaByteBuffer[megaWrite++] = MIDDLE_BUFFER[x];
		}
		 		
		
		if( iDataSamplesWrittenUInt16 > 0 )
		{
			// Records whether the last chunk carried any samples.
			mGotAudioData = true;
		}
		else
		{ 
			mGotAudioData = false;
		}
	}


	
	// Pass in the 2 bytes, we return the float value of them (scaled to wind up within a -1 to 1 floating point value.)
	private static float bytesToFloat (byte firstByte, byte secondByte)
	{
		// convert two bytes to one double in the range -1 to 1
		short s = (short) (secondByte << 8 | firstByte);
		
		// Bytes 0x00, 0x80 make -32768, giving -1.0; bytes 0xFF, 0x7F make 32767, giving about
		// 0.99997.
		float val2 = s / 32768.0f;
		
		return val2;
	}
} 
