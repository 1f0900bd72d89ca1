// Stand-in for NGUI's UITweener: runs a tween factor 0..1 over duration on the engine's frames, forwards or in reverse. See README.
using System;
using System.Collections.Generic;
using UnityEngine;

public abstract class UITweener : MonoBehaviour
{
	public enum Style
	{
		Once,
		Loop,
		PingPong,
	}

	public Style style = Style.Once;
	public float duration = 1f;
	// NGUI sends it callWhenFinished, which the game never names, so nothing is sent.
	public GameObject eventReceiver;
	public List<EventDelegate> onFinished = new List<EventDelegate>();
	float mFactor;
	float mAmountPerDelta = 1000f;
	float mDuration;

	// Factor change per second; its sign is the direction.
	float amountPerDelta
	{
		get
		{
			if (mDuration != duration)
			{
				mDuration = duration;
				mAmountPerDelta = (duration > 0f ? 1f / duration : 1000f) * Math.Sign(mAmountPerDelta);
			}
			return mAmountPerDelta;
		}
	}

	// Once stops at an end, disables the tween and runs onFinished; Loop wraps; PingPong turns back.
	protected void Update()
	{
		mFactor += amountPerDelta * Time.deltaTime;
		if (style == Style.Loop && mFactor > 1f)
		{
			mFactor -= (float)Math.Floor(mFactor);
		}
		else if (style == Style.PingPong && (mFactor > 1f || mFactor < 0f))
		{
			mFactor = mFactor > 1f ? 1f - (mFactor - (float)Math.Floor(mFactor)) : -mFactor - (float)Math.Floor(-mFactor);
			mAmountPerDelta = -mAmountPerDelta;
		}
		if (style == Style.Once && (duration == 0f || mFactor > 1f || mFactor < 0f))
		{
			mFactor = Mathf.Clamp01(mFactor);
			Sample(mFactor, true);
			enabled = false;
			EventDelegate.Execute(onFinished);
		}
		else
		{
			Sample(mFactor, false);
		}
	}

	public void Sample(float factor, bool isFinished)
	{
		OnUpdate(Mathf.Clamp01(factor), isFinished);
	}

	public void PlayForward()
	{
		Play(true);
	}

	public void PlayReverse()
	{
		Play(false);
	}

	// As in NGUI, playing enables the tween and takes this frame's step at once.
	void Play(bool forward)
	{
		mAmountPerDelta = Math.Abs(amountPerDelta) * (forward ? 1f : -1f);
		enabled = true;
		Update();
	}

	public void ResetToBeginning()
	{
		mFactor = amountPerDelta < 0f ? 1f : 0f;
		Sample(mFactor, false);
	}

	public void AddOnFinished(EventDelegate.Callback callback)
	{
		EventDelegate.Add(onFinished, callback);
	}

	public void SetOnFinished(EventDelegate.Callback callback)
	{
		EventDelegate.Set(onFinished, callback);
	}

	protected abstract void OnUpdate(float factor, bool isFinished);
}
