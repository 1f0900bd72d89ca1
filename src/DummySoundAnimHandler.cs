using UnityEngine;



/// <summary>
/// Gives the Play3DSound entry point with a body that does nothing.
/// </summary>
public class DummySoundAnimHandler : CalletorBehaviour
{

	// Use this for initialization
	void Start ()
	{
		
	}
	
	// Update is called once per frame
	void Update ()
	{
	
	}
	
	public void Play3DSound(string SoundName)
	{
		// Credit Scene is not setup for 3D sounds to worry about this
	}
}
