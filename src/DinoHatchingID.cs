/*
 * A DinoID that forwards camera-pause and character-achievement requests to the
 * HatchingCutsceneHandler above it, which it finds in Start.
 */
using UnityEngine;

public class DinoHatchingID : DinoID
{
	public HatchCutsceneElement CutsceneElement;
	
	private HatchingCutsceneHandler mHandler;
	
	void Start()
	{
		mHandler = GetComponentInParent<HatchingCutsceneHandler>();
	}
	
	public void TriggerCameraPause()
	{
		mHandler.TriggerCameraPause();
	}
	
	public void TriggerCharacterAchievement()
	{
		mHandler.TriggerCharacterAchievement();
	}
}
