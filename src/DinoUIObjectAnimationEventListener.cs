/*
 * Exposes two public sound methods whose bodies are empty, so calls do nothing.
 */
using UnityEngine;

public class DinoUIObjectAnimationEventListener : CalletorBehaviour
{

	public void Play3DSound()
	{
	}

	public void PlayFootstepSound()
	{
	}
}
