/*
 * When the player touches the bush, plays a rustle sound there and the bush_impact_anim clip on
 * every Animation component found under it at Start.
 */
using UnityEngine;

public class PlantSFX : MonoBehaviour
{
	public Component[] childAnimations;
	
	// Use this for initialization
	void Start ()
	{
		childAnimations = GetComponentsInChildren<Animation>();
	}
	
	void OnTriggerEnter(Collider other)
	{
		if(other.gameObject != PlayerManager.Player)
		{ return; }

		MasterAudio.PlaySound3DFollowTransform("BushRustle",transform);
		
		foreach(Animation anim in childAnimations)
		{
			anim.Play("bush_impact_anim");
		}
	}
}
