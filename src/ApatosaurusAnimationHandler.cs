/*
 * Plays one of two idle animations, each with a matching 3D sound that follows this transform, at
 * random intervals once BeginAnimating is called. The most recently awakened instance is exposed
 * through a static accessor.
 */
using System;
using UnityEngine;
using System.Collections;

public class ApatosaurusAnimationHandler : MonoBehaviour 
{
	public float MinWaitTime;
	public float MaxWaitTime;

	static ApatosaurusAnimationHandler sApatosaurusAnimationHandler = null;
	public static ApatosaurusAnimationHandler Get() {return sApatosaurusAnimationHandler;}

	void Awake()
	{
		ApatosaurusAnimationHandler.sApatosaurusAnimationHandler = this;
	}

	public void BeginAnimating()
	{
		StartCoroutine("AnimationLoop");
	}

	private IEnumerator AnimationLoop()
	{
		// Each cycle waits a random time between MinWaitTime and MaxWaitTime seconds before
		// playing.
		yield return new WaitForSeconds(UnityEngine.Random.Range(MinWaitTime,MaxWaitTime));
		PlayRandomAnimation();

		// Restarts the coroutine by name, so the cycle repeats for as long as this object keeps
		// running coroutines.
		BeginAnimating();
	}

	// 50% chance of each: look around, or pop up
	void PlayRandomAnimation()
	{
		float fRand = UnityEngine.Random.value;

		if( fRand < 0.5f )
		{
			animation.Play( "lake_lookaround" );
			MasterAudio.PlaySound3DFollowTransform("AdultApatosaurusLook", transform);
		}
		else if( fRand >= 0.5f)
		{
			animation.Play("lake");
			MasterAudio.PlaySound3DFollowTransform("AdultApatosaurusPopUp", transform);
		}

	}
}
