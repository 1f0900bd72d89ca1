/*
 * Starts the adult danger music when the player's dinosaur enters this trigger and stops it on
 * exit, but only when that dinosaur's type differs from adultDinoType.
 */
using UnityEngine;

public class AdultDangerMusicTrigger : MonoBehaviour {
	
	public PlayerManager.DinosaurType adultDinoType;
	
	// Use this for initialization
	void Start () {
		
	}
	
	// Update is called once per frame
	void Update () {
		
	}
	
	void OnTriggerEnter(Collider other) {
		// Any collider other than the player's object is ignored, so other creatures never start
		// or stop the music.
		if (other.gameObject != PlayerManager.Get().PlayerBehavior.gameObject)
		{
			return;
		}
		
		DinoBehavior dino = other.gameObject.GetComponent<DinoBehavior>();
		
		if (dino != null && dino.DinosaurType != adultDinoType)
		{
			MusicManager.Get().PlayAdultDangerMusic();
		}
	}
	
	void OnTriggerExit(Collider other) {
		if (other.gameObject != PlayerManager.Get().PlayerBehavior.gameObject)
		{
			return;
		}
		
		DinoBehavior dino = other.gameObject.GetComponent<DinoBehavior>();
		
		if (dino != null && dino.DinosaurType != adultDinoType)
		{
			MusicManager.Get().StopAdultDangerMusic();
		}
	}	
}
