/*
 * When the player's own GameObject enters the trigger, calls the MusicManager action chosen by
 * triggerType. The actions range from playing a sting, danger or cave music to stopping danger,
 * boat or cave music.
 */
using UnityEngine;

public class MusicTrigger : CalletorBehaviour 
{
	public TriggerType triggerType;	
		
	public enum TriggerType
	{	
		Sting,  		
		Danger,
		DangerStop,
		BoatStop,
		Cave,
		CaveStop,
	}
		
	// Use this for initialization
	void Start () 
	{
	}
	
	// Update is called once per frame
	void Update () 
	{
	
	}
		
	void OnTriggerEnter(Collider other)
	{		
		if(other.gameObject == PlayerManager.Get().PlayerBehavior.gameObject)
		{
			TriggerEnterMusic();
		}
	}
	
    void TriggerEnterMusic()
	{
		switch(triggerType)
		{
		case TriggerType.Sting:			
			MusicManager.Get().PlaySting();
			break;
		
		case TriggerType.Danger:
			MusicManager.Get().PlayDangerMusic();
			break;
			
		// Leaving danger also starts explore music. Leaving the cave calls CaveExitTrigger before
		// StopCaveMusic.
		case TriggerType.DangerStop:
			MusicManager.Get().StopDangerMusic(1f);
			MusicManager.Get().PlayExploreMusic();			
			break;
			
		case TriggerType.BoatStop:
			MusicManager.Get().StopBoatMusic();
			break;
		
		case TriggerType.Cave:
			MusicManager.Get().PlayCaveMusic();
			break;
			
		case TriggerType.CaveStop:			
			MusicManager.Get().CaveExitTrigger();
			MusicManager.Get().StopCaveMusic(8f);
			break;
		}
	}
}
