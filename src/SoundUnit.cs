/*
 * Controls one AudioSource. It can play the clip and then return the object to SoundManager's pool
 * or destroy it after the clip length. It can also fade out, stop, set the volume, or toggle
 * between silence and the saved volume.
 */
using UnityEngine;
using System.Collections;

[RequireComponent (typeof (AudioSource))]
public class SoundUnit : MonoBehaviour 
{
	private bool mIsMute;
	
	private float mSavedVol = 1f;
	
	void Start()
	{
	}
	
	public void PlayAndRecycle ()
	{		
		audio.Play();
		StartCoroutine("ReturnToPoolWhenFinishedPlaying");
	}
	
	public void PlayAndDestroy()
	{
		audio.Play();
		StartCoroutine("DestroyWhenFinishedPlaying");
	}
	
	IEnumerator DestroyWhenFinishedPlaying()
	{
		// Needs a clip assigned, and waits its length in seconds before finishing.
		yield return new WaitForSeconds(audio.clip.length);
		DestroyImmediate(gameObject);
	}
	
	IEnumerator ReturnToPoolWhenFinishedPlaying()
	{
		yield return new WaitForSeconds(audio.clip.length);
		ReturnToPool();
	}

	public void FadeAndStop(float pFadeTime)
	{		
		StartCoroutine(FadeStop(pFadeTime));		
	}
	
	IEnumerator FadeStop(float pFadeTime)
	{
		// Runs 100 steps of pFadeTime/100 seconds, each multiplying the current volume by
		// index/100. From 1.0 the volume goes 1.0, 0.99, 0.97 and so on, falling much faster than
		// linear to near zero before the final Stop.
		float tick = pFadeTime/100;
		int index = 100;
			
		while(index >0)
		{
			yield return new WaitForSeconds(tick);
			audio.volume = audio.volume * index * 0.01f;
			index --;
		}
		
		audio.Stop();
	}
	
	public void StopImmidiatly()
	{
		audio.Stop();
	}
	
	private void ReturnToPool()
	{
		SoundManager.Instence.AddObjectToPool(gameObject);
	}
	
	public void SetVolume(float pVolume)
	{
		audio.volume = pVolume;
	}
	
	public void ToggleMute(bool pMute)
	{
		// Each call flips between muted and unmuted. Muting saves the current volume, and unmuting
		// restores it.
		if(!mIsMute)
		{
			mSavedVol = audio.volume;
			audio.volume = 0;
			
			mIsMute = true;
		}
		else
		{
			mIsMute = false;
			audio.volume = mSavedVol;
		}
	}
}
