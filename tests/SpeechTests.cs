using System;
using System.Linq;
using UnityEngine;
using Xunit;

// Listens to the speech object's output: the engine hands it each frame's buffer after AcapelaAndroid has mixed into it.
public class SpeakerProbe : MonoBehaviour
{
	public int SoundingFrames;
	public float Peak;

	void OnAudioFilterRead(float[] data, int channels)
	{
		float peak = data.Max(Math.Abs);
		SoundingFrames += peak > 0f ? 1 : 0;
		Peak = Math.Max(Peak, peak);
	}
}

public class SpeechTests : EngineTest
{
	int mFinished;
	int mBubbleClosed;

	public SpeechTests()
	{
		Acapela.Get().DidFinishSpeaking += OnFinished;
	}

	public override void Dispose()
	{
		Acapela.Get().DidFinishSpeaking -= OnFinished;
		base.Dispose();
	}

	void OnFinished(object sender, EventArgs args)
	{
		mFinished++;
	}

	// Boots a debug build straight to the front end (voices copied, speech initialised) and listens to the speech object.
	static SpeakerProbe BootToFrontEnd()
	{
		Engine.IsDebugBuild = true;
		BootScene.Create();
		for (int i = 0; i < 60 && Application.loadedLevelName != "DinoFrontEnd"; i++)
		{
			Engine.RunFrame();
		}
		Assert.Equal("DinoFrontEnd", Application.loadedLevelName);
		return AcapelaAndroid.Get.gameObject.AddComponent<SpeakerProbe>();
	}

	// Runs frames until the count of finish events reaches the target; returns how many frames that took.
	int RunUntilFinished(int target)
	{
		for (int i = 1; i <= 600; i++)
		{
			Engine.RunFrame();
			if (mFinished >= target)
			{
				return i;
			}
		}
		return -1;
	}

	[Fact]
	public void GuideSpeaksABubbleThroughTheLibraryAndItsEndClosesTheBubble()
	{
		SpeakerProbe probe = BootToFrontEnd();
		BubbleTextHandler bubble = BubbleTextHandler.Get();
		UserProfileManager.Get.LoadUserProfile(new UserProfile("Mia", 7));
		BRIMENIXInteractionManager guide = BRIMENIXInteractionManager.Get();
		guide.BubbleTextBoxClosed += (sender, args) => mBubbleClosed++;
		Engine.RunFrame();

		guide.SetBubbleText("Dinosaurs hatched from eggs.", "Dinosaurs hatched from eggs.");
		Engine.RunFrame();
		Assert.EndsWith("Dinosaurs hatched from eggs.", bubble.MessageOnDisplay.Text);
		Assert.Equal(0, mFinished);

		int frames = RunUntilFinished(1);
		Assert.InRange(frames, 5, 300);
		Assert.InRange(probe.SoundingFrames, frames / 2, frames);
		Assert.True(probe.Peak > 0.01f);
		Assert.Null(bubble.MessageOnDisplay);
		Assert.Equal(1, mBubbleClosed);

		// Once finished, the output stays silent and nothing fires again.
		probe.SoundingFrames = 0;
		RunSeconds(2.0f);
		Assert.Equal(0, probe.SoundingFrames);
		Assert.Equal(1, mFinished);
		Assert.Equal(1, mBubbleClosed);
	}

	[Fact]
	public void NewSentenceReplacesTheOneBeingSpokenAndStopSilencesWithoutAFinish()
	{
		SpeakerProbe probe = BootToFrontEnd();
		AcapelaAndroid speech = AcapelaAndroid.Get;
		const string shortSentence = "Look, a nest.";
		const string longSentence = "Long ago, great herds of dinosaurs walked slowly across the warm green valley to drink at the river.";

		speech.Speak(shortSentence);
		int alone = RunUntilFinished(1);
		Assert.InRange(alone, 2, 300);

		// Interrupted after a few frames, the long sentence (about five times the short one) is dropped: what follows
		// is the short one, ending once. The voice gives a sentence a length that varies with what it said before, by
		// up to a frame or so either way, so only the long sentence's length is ruled out.
		speech.Speak(longSentence);
		RunFrames(3);
		speech.Speak(shortSentence);
		Assert.InRange(RunUntilFinished(2), alone / 2, alone * 2);

		// Stopping (an empty sentence) cuts the output and never reports a finish.
		speech.Speak(longSentence);
		RunFrames(3);
		Acapela.Get().Stop();
		probe.SoundingFrames = 0;
		RunSeconds(5.0f);
		Assert.Equal(0, probe.SoundingFrames);
		Assert.Equal(2, mFinished);
	}
}
