/*
 * Plays a set of Animation components, either the first one as a looping clip or, when AddOffset
 * is set, each in turn one second apart, and stops them again. PlayAnimation and StopAnimation
 * share _index and _isAnimationPlaying, so repeat play requests are ignored until a stop resets
 * them.
 */
using UnityEngine;

public class BoneyardAnimationHandler : CalletorBehaviour
{
	public Animation[]	Animations;
	public bool AddOffset;

	//Private
	private int _index;
	private bool _isAnimationPlaying;


	protected override void Awake () 
	{
		base.Awake();
	}

	void Start ()
	{

	}

	void Update ()
	{
		
	}

	public void PlayAnimation()
	{
		if (Animations.Length == 0)
		{
			return;
		}

		if (_isAnimationPlaying)
		{
			return;
		}

		_isAnimationPlaying = true;

		if (!AddOffset)
		{
			// Only the first entry is used in this mode, and its default clip is switched to loop
			// before playing.
			Animations[0].animation[Animations[0].clip.name].wrapMode = WrapMode.Loop;
			Animations[0].Play();
		}
		else
		{
			// play all of our animations using a repeating invoke call
			InvokeRepeating("PlayCurrentAnimation", 1.0f, 1.0f);
		}
	}

	private void PlayCurrentAnimation()
	{
		if (_index >= Animations.Length)
		{
			// The index is past the last animation, so the repeating invoke is cancelled.
			CancelInvoke();
			return;
		}

		Animations[_index].Play();
		_index ++;
	}

	public void StopAnimation()
	{
		if (Animations.Length == 0)
		{
			return;
		}

		CancelInvoke();

		_index = 0;
		_isAnimationPlaying = false;

		if (!AddOffset)
		{
			bool isPlaying = false;
			if (Animations[0].isPlaying)
			{
				isPlaying = true;
			}

			Animations[0].Stop();
			
			if (isPlaying)
			{
				// A clip that was running is restarted as a single non-looping pass.
				Animations[0].animation[Animations[0].clip.name].wrapMode = WrapMode.Once;
				Animations[0].Play();
			}
		}
		else
		{
			foreach (Animation anim in Animations)
			{
				anim.Stop();
			}
		}
	}
}
