/*
 * Exercises the artist feedback panel and the camera label in a started game, checking each label
 * against the engine state it reports.
 */
using UnityEngine;
using Xunit;

public class DeveloperToolTests : EngineTest
{
	[Fact]
	public void ArtistFeedbackShowsTheFrameRateAndStepsQualityAndTheCameraStepsThroughItsModes()
	{
		StartGame();
		ArtistFeedbackManager feedback = GameObject.Find("ArtistFeedback").GetComponent<ArtistFeedbackManager>();
		RunSeconds(2);
		// The default frame time of 1/30 s is 33.3 ms, which the label shows with 30 fps after two
		// seconds of frames.
		Assert.Equal("33.3 ms (30 fps)", feedback.mFPSLabel.text);
		QualitySettings.SetQualityLevel(4);
		Click("ArtistFeedback/Up");
		Click("ArtistFeedback/Up");
		Assert.Equal("Quality Setting:Fantastic", feedback.mCurrentQualitySettings.text);
		Click("ArtistFeedback/Down");
		Assert.Equal("Quality Setting:Beautiful", feedback.mCurrentQualitySettings.text);

		// Stepping the camera walks every mode, naming each on the label, and wraps.
		CameraManager cameras = CameraManager.Get();
		UILabel label = GameObject.Find("CurrentCameraLabel").GetComponent<UILabel>();
		CameraMode first = cameras.GetCameraMode();
		// Twenty-four Up clicks end on the first mode again, so the number of modes divides 24;
		// one Down then gives the previous enum value.
		for (int i = 0; i < 24; i++)
		{
			Click("CurrentCameraLabel/Up");
			Assert.Equal(cameras.GetCameraMode().ToString(), label.text);
			RunFrames(2);
		}
		Assert.Equal(first, cameras.GetCameraMode());
		Click("CurrentCameraLabel/Down");
		Assert.Equal(first - 1, cameras.GetCameraMode());
		Assert.Empty(Engine.Exceptions);
	}
}
