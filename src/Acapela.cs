using System;

/// <summary>
/// Speech facade: the platform speech players report through it, and listeners subscribe to its
/// events. Reached through the static Get().
/// </summary>
public class Acapela
{
	private static Acapela sInstance;

	public event EventHandler DidFinishSpeaking;
	public event EventHandler<AcapelaWillSpeakWordEventArgs> WillSpeakWord;

	public static Acapela Get()
	{
		if (sInstance == null)
		{
			sInstance = new Acapela();
		}
		return sInstance;
	}

	public void FireDidFinishSpeakingEvent()
	{
		DebugUtils.LogMessage(MessageFilter.Vpa, "Acapela: FireDidFinishSpeakingEvent");
		EventHandler handler = DidFinishSpeaking;
		if (handler != null)
		{
			handler(this, EventArgs.Empty);
		}
	}

	public void FireWillSpeakWordEvent(AcapelaWillSpeakWordEventArgs args)
	{
		EventHandler<AcapelaWillSpeakWordEventArgs> handler = WillSpeakWord;
		if (handler != null)
		{
			handler(this, args);
		}
	}

	/// <summary>
	/// An empty utterance makes the Android player stop the current speech and empty its buffer,
	/// without a finish event.
	/// </summary>
	public void Stop()
	{
		DebugUtils.LogMessage(MessageFilter.Vpa, "Acapela: Stop");
		if (AcapelaAndroid.Get != null)
		{
			AcapelaAndroid.Get.Speak(string.Empty);
		}
	}
}
