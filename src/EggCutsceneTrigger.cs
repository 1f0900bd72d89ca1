/*
 * Starts the egg-hatching cutscene for this object's dinosaur type when the player walks in while
 * bHasEgg is set. The player must be a different type. Triggering clears the egg flag, so it fires
 * once per egg.
 */
using UnityEngine;

public class EggCutsceneTrigger : CalletorBehaviour
{
	public DinoID ID;
	public bool bHasEgg = false;
		
	protected override void Awake ()
	{
		base.Awake ();		
		// Replaces any DinoID assigned in the inspector with the one on this object.
		ID = GetComponent<DinoID>();
	}

	public void TriggerEggCutscene()
	{
		TutorialUIManager.Get().TriggerTutorialEvent(TutorialUIManager.Events.HatchNewEgg);
		HatchingCutsceneHandler.Get().Play(ID.DinosaurType);
		bHasEgg = false;
	}
	
	void OnTriggerEnter(Collider other)
	{
		if (bHasEgg == true && PlayerManager.Get().PlayerBehavior.gameObject == other.gameObject)
		{						
			DinoBehavior dinoBehavior = PlayerManager.Get().PlayerBehavior;
			if(dinoBehavior == null) return;
			
			if(dinoBehavior.DinosaurType == ID.DinosaurType) return;
					
			TriggerEggCutscene();
		}		
	}
	
}
