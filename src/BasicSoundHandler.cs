/*
 * Thin wrapper over MasterAudio: it plays a named sound, plays one that follows this object's
 * transform, or fades out every instance of a sound.
 */
using UnityEngine;
using System;

public class BasicSoundHandler : MonoBehaviour {
	
	private String SoundName;
	
	// Use this for initialization
	void Start () {
		
		
	}
	
	// Update is called once per frame
	void Update () {
		
	}
	
	public void PlaySound(String SoundName){
		MasterAudio.PlaySound(SoundName);
	}
	
	public void Play3DSound( String SoundName){
		MasterAudio.PlaySound3DFollowTransform(SoundName,transform);
	}
	
	public void StopSound(String SoundName){
		// Fades every playing instance of the named sound over half a second instead of cutting it
		// off.
		MasterAudio.FadeOutAllOfSound(SoundName, 0.5f);
	}
	
	public void CancelIdleSounds(){
		
	}
	
	public void PlayFootstepSound(){
		
	}
}
