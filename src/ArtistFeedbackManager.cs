/*
 * Shows a smoothed frame time and frame rate on one label every frame, and steps the quality level
 * up or down from two button handlers, which, like Start, write the active level's name to a
 * second label.
 */
using UnityEngine;

public class ArtistFeedbackManager : CalletorBehaviour
{
	public UILabel mFPSLabel;
	public UILabel mCurrentQualitySettings;
	public UISprite UpArrow;
	public UISprite DownArrow;

	float deltaTime = 0f;

	void Start()
	{
		mCurrentQualitySettings.text = "Quality Setting:" + QualitySettings.names[QualitySettings.GetQualityLevel()];
	}

	void Update()
	{
		// smoothed frame time
		deltaTime += (Time.deltaTime - deltaTime) * 0.1f;
		// The average moves a tenth of the way toward each new frame time; at 0.02 s averaged and
		// a 0.03 s frame it becomes 0.021 s, shown as 21.0 ms (48 fps).
		float msec = deltaTime * 1000f;
		float fps = 1f / deltaTime;
		string text = string.Format("{0:0.0} ms ({1:0.} fps)", msec, fps);
		mFPSLabel.text = text;
	}

	public void UpQualityButtonPressed()
	{
		int levelCount = QualitySettings.names.Length;
		int currentLevel = QualitySettings.GetQualityLevel();
		if (currentLevel + 1 < levelCount)
		{
			QualitySettings.IncreaseLevel(true);
		}
		mCurrentQualitySettings.text = "Quality Setting:" + QualitySettings.names[QualitySettings.GetQualityLevel()];
	}

	public void DownQualityButtonPressed()
	{
		int currentLevel = QualitySettings.GetQualityLevel();
		if (currentLevel - 1 > -1)
		{
			QualitySettings.DecreaseLevel(true);
		}
		mCurrentQualitySettings.text = "Quality Setting:" + QualitySettings.names[QualitySettings.GetQualityLevel()];
	}
}
