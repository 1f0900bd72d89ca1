/*
 * Drives a legacy Animation between two resting states: In cross-fades through an entry clip into
 * a hold clip, and Out cross-fades through an exit clip into an idle clip. Each call returns at
 * once while its target clip or its transition clip is already playing, so calling In or Out every
 * frame does not restart the fade.
 */
using UnityEngine;

public class AnimInOut
{
	public AnimInOut(Animation animation, AnimationState animIn, AnimationState animOut, AnimationState animHold, AnimationState animIdle)
	{
		DebugUtils.AssertMessage(animation != null, "AnimInOut constructor animation cannot be null.");
		DebugUtils.AssertMessage(animIn != null, "AnimInOut constructor animIn cannot be null.");
		DebugUtils.AssertMessage(animOut != null, "AnimInOut constructor animOut cannot be null.");
		DebugUtils.AssertMessage(animHold != null, "AnimInOut constructor animHold cannot be null.");
		DebugUtils.AssertMessage(animIdle != null, "AnimInOut constructor animIdle cannot be null.");
		
		mAnimation = animation;
		mAnimIn = animIn;
		mAnimOut = animOut;
		mAnimHold = animHold;
		mAnimIdle = animIdle;
	}

	public void In()
	{
		// are we holding or transitioning to hold?
		if (mAnimation.IsPlaying(mAnimHold.name) || mAnimation.IsPlaying(mAnimIn.name))
		{
			return;
		}
		
		mAnimation.CrossFade(mAnimIn.name);
		// CrossFadeQueued starts the hold clip once the in clip ends, so a single In call leaves
		// the object holding.
		mAnimation.CrossFadeQueued(mAnimHold.name);
	}

	public void Out()
	{
		// are we in idle or transitioning to idle?
		if (mAnimation.IsPlaying(mAnimIdle.name) || mAnimation.IsPlaying(mAnimOut.name))
		{
			return;
		}
		
		mAnimation.CrossFade(mAnimOut.name);
		mAnimation.CrossFadeQueued(mAnimIdle.name);
	}
	
	public bool IsOut()
	{
		// During the out transition this is still false; it turns true only once the queued idle
		// clip is playing.
		return mAnimation.IsPlaying(mAnimIdle.name);
	}
	
	private Animation mAnimation;
	private AnimationState mAnimIn;
	private AnimationState mAnimOut;
	private AnimationState mAnimHold;
	private AnimationState mAnimIdle;
}
