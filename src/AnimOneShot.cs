/*
 * Plays one non-looping clip on a legacy Animation and reports whether it has started or finished
 * and how long it has left; with no clip found it counts as finished with zero time left.
 */
using UnityEngine;

public class AnimOneShot
{
	public AnimOneShot(Animation animation, string animName)
	{
		mAnimation = animation;
		mAnim = animation[animName];
		DebugUtils.AssertMessage((bool)mAnim, "AnimOneShot - animation {0} not found.", animName);
		
		if (mAnim != null)
		{
			DebugUtils.AssertMessage(mAnim.wrapMode == WrapMode.Once || mAnim.wrapMode == WrapMode.Default, "AnimOneShot - anim wrap mode is {0}.", mAnim.wrapMode); 
		}
	}
	
	public void FadeIn(string animName)
	{
		if (mAnimation == null)
		{
			return;
		}
		// An unknown name leaves mAnim null, so the FadeIn below does nothing and IsFinished
		// reports true.
		mAnim = mAnimation[animName];
		
		FadeIn();
	}
	
	public void FadeIn()
	{
		if (mAnim == null)
		{
			return;
		}
		
		mAnimation.Play(mAnim.name);
		// Nothing here resets this, so HasStarted stays true after the clip ends or is replaced.
		mHasStarted = true;
	}
		
	public bool IsFinished()
	{
		if (mAnim == null)
		{
			return true;
		}
		return !mAnimation.IsPlaying(mAnim.name);
	}
	
	public bool HasStarted()
	{
		return mHasStarted;
	}
	
	public float TimeLeft()
	{
		if (mAnim == null)
		{
			return 0.0f;
		}
		return mAnim.length - mAnim.time;
	}
	
	private Animation   mAnimation;
	private AnimationState mAnim;
	private bool		mHasStarted;
}
