/*
 * Singleton that switches ambient sound on and off: enabling activates every child and fades in
 * each registered AmbientSound, and disabling silences them at once.
 */
using UnityEngine;

public class AmbientSoundHandler : MonoBehaviour {
	
	static AmbientSoundHandler sAmbientSoundHandler = null;
	
	public static AmbientSoundHandler Get() { return sAmbientSoundHandler; }
	
	
	void Awake()
	{
		sAmbientSoundHandler = this;
	}
	
	// Use this for initialization
	void Start () {
	
	}
	
	// Update is called once per frame
	void Update () {
	
	}
	
	public void EnableAmbientSounds()
	{
		// Children are activated first so that inactive ones run Awake and join the static list
		// before the fade loop below.
		foreach( Transform child in transform)
			child.gameObject.SetActive( true );
		
		foreach( AmbientSound sound in AmbientSound.sAmbientSoundList )
			sound.FadeIn();
	}
	
	public void DisableAmbientSounds()
	{
		foreach( AmbientSound sound in AmbientSound.sAmbientSoundList )
			sound.SetVolumeToZero();
	}
}
