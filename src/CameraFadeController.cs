/*
 * Fades this object's renderer material from one colour, scaled by an alpha, to another over a
 * given time using an iTween value tween. The object stays inactive except while a fade runs.
 * FadeFrom activates it and starts the tween, UpdateFadeTween blends the colour each step, and
 * OnFadeEnd deactivates it again.
 */
using System;
using System.Diagnostics;
using System.Linq;
using UnityEngine;
using Debug = UnityEngine.Debug;
using Object = System.Object;
using Random = UnityEngine.Random;


public class CameraFadeController : CalletorBehaviour
{
	private static CameraFadeController sCameraFadeController;
	public static CameraFadeController Get() {return sCameraFadeController;}

	bool mFading = false;
	Color mFromColour;
	Color mToColour;
	float mFromAlpha;
	float mToAlpha;
	/// <summary>
	/// Counter used as the tween name; it is bumped when a running fade is cancelled, so the new
	/// tween never shares the stopped one's name.
	/// </summary>
	int mTweenName;

	protected override void Awake()
	{
		base.Awake();
		if(sCameraFadeController == null)
		{
			sCameraFadeController = this;
		}

		// Always disable so has as little impact as possible on our rendering
		gameObject.SetActive(false);
		mTweenName = 0;
	}

	public void FadeFrom(Color xFromColour, float fFromAlpha, Color xToColour, float fToAlpha, float fTime)
	{
		DebugUtils.Log("Fade start " + Time.time);
		if(mFading)
		{
			// Cancel that tween...
			iTween.StopByName(mTweenName.ToString());
			mTweenName++;
		}

		gameObject.SetActive(true);
		iTween.ValueTo(gameObject, iTween.Hash("name", mTweenName.ToString(), "from", 0.0f, "to", 1.0f, "time", fTime, "onupdate", "UpdateFadeTween", "oncomplete", "OnFadeEnd"));

		mFromColour = xFromColour;
		mToColour = xToColour;

		mFromAlpha = fFromAlpha;
		mToAlpha = fToAlpha;

		renderer.material.color = mFromColour * mFromAlpha;

		mFading = true;
	}


	public void UpdateFadeTween(float fCoeff)
	{
		// Colour times alpha scales all four channels, not only transparency, so an alpha of 0
		// fades to fully clear black.
		renderer.material.color = Color.Lerp(mFromColour * mFromAlpha, mToColour  * mToAlpha, fCoeff);
	}

	public void OnFadeEnd()
	{
		DebugUtils.Log("Fade Finished " + Time.time);
		gameObject.SetActive(false);
		mFading = false;
	}
}
