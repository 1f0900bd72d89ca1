/*
 * Each instance registers itself in a static list so that one handler can fade every ambient sound
 * together. Volume starts at zero and rises toward the volume set in the inspector.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

public class AmbientSound : MonoBehaviour {
	public static List<AmbientSound> sAmbientSoundList= new List<AmbientSound>();
	float PresetVolume;
	float FadeVolume;
	bool  isFading;
	
	void Awake()
	{
		sAmbientSoundList.Add( this );
	}
	
	void OnDestroy()
	{
		sAmbientSoundList.Remove( this );
	}
	
	void Start()
	{
		PresetVolume = audio.volume;
		audio.volume = 0f;
	}
	
	void Update()
	{
		if( isFading == false ) return;
		
		audio.volume = FadeVolume;
		if( FadeVolume >= PresetVolume)
		{
			StopCoroutine("IncreaseFadeVolume");
			isFading = false;
			audio.volume = PresetVolume;
		}
		
	}
	
	
	public void FadeIn()
	{
		FadeVolume = 0f;
		isFading = true;
		TriggerIncreaseFadeVolume();
	}
	
	public void SetVolumeToZero()
	{
		// A fade still rising stops with it; FadeIn starts it again.
		StopCoroutine("IncreaseFadeVolume");
		isFading = false;
		audio.volume = 0f;
	}
	
	private void TriggerIncreaseFadeVolume()
	{
		StartCoroutine("IncreaseFadeVolume");
	}
	
	/// <summary>
	/// Adds 0.02 every 0.1 seconds and then restarts itself, while Update applies the value and
	/// ends the chain once it reaches PresetVolume; a preset of 1.0 takes about 5 seconds (50
	/// steps).
	/// </summary>
	IEnumerator IncreaseFadeVolume()
	{
		FadeVolume += 0.02f;
		yield return new WaitForSeconds( 0.1f );
		TriggerIncreaseFadeVolume();
	}
}
