using System;
using UnityEngine;

/// <summary>
/// One day/night lighting preset: fog distances and the main camera's draw distance, with how
/// long and how smoothly a transition to it runs. A transition blends from the values stored by
/// StoreInitialValues to this preset's values.
/// </summary>
[Serializable]
public class RenderValues
{
	public DayNightPreset PresetName;
	public float TransitionLength = 1.0f;
	public iTween.EaseType InterpolationType = iTween.EaseType.linear;
	public float FogStart;
	public float FogEnd;
	public float DrawDistance;

	private float mInitialFogStart;
	private float mInitialFogEnd;
	private float mInitialDrawDistance;

	public RenderValues()
	{
	}

	public RenderValues(RenderValues other)
	{
		PresetName = other.PresetName;
		TransitionLength = other.TransitionLength;
		InterpolationType = other.InterpolationType;
		FogStart = other.FogStart;
		FogEnd = other.FogEnd;
		DrawDistance = other.DrawDistance;
	}

	/// <summary>
	/// Snapshots the current fog distances and main camera draw distance as the transition's start.
	/// </summary>
	public void StoreInitialValues()
	{
		mInitialFogStart = RenderSettings.fogStartDistance;
		mInitialFogEnd = RenderSettings.fogEndDistance;
		Camera camera = Camera.main;
		if (camera != null)
		{
			mInitialDrawDistance = camera.farClipPlane;
		}
	}

	public void SetValuesToInitial()
	{
		FogStart = mInitialFogStart;
		FogEnd = mInitialFogEnd;
		DrawDistance = mInitialDrawDistance;
	}

	/// <summary>
	/// Applies the blend at ratio t: 0 gives the stored initial values, 1 this preset's values.
	/// </summary>
	public void DoTransition(float t)
	{
		RenderSettings.fogStartDistance = Mathf.Lerp(mInitialFogStart, FogStart, t);
		RenderSettings.fogEndDistance = Mathf.Lerp(mInitialFogEnd, FogEnd, t);
		Camera camera = Camera.main;
		if (camera != null)
		{
			camera.farClipPlane = Mathf.Lerp(mInitialDrawDistance, DrawDistance, t);
		}
	}

	/// <summary>
	/// Moves this preset's values toward the target's by the ratio (0 keeps them, 1 copies them).
	/// </summary>
	public void SetValuesTo(RenderValues target, float ratio)
	{
		FogStart = Mathf.Lerp(FogStart, target.FogStart, ratio);
		FogEnd = Mathf.Lerp(FogEnd, target.FogEnd, ratio);
		DrawDistance = Mathf.Lerp(DrawDistance, target.DrawDistance, ratio);
	}
}
