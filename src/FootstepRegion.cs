/*
 * Trigger volume holding a footstep type; its enter and exit handlers test whether the collider
 * belongs to the player.
 */
using UnityEngine;

public class FootstepRegion : MonoBehaviour 
{
	public FootstepType type;
	
	void OnTriggerEnter(Collider other) 
	{		
		if (other.gameObject != PlayerManager.Player) return;
	}
	
	void OnTriggerExit(Collider other) 
	{
		if (other.gameObject != PlayerManager.Player) return;
	}
}
