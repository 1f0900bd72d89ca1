/*
 * Tracks whether the player is inside this trigger volume and, whenever the player enters while
 * the mainland is locked, fires the tutorial unlock event.
 */
using UnityEngine;

public class MainlandAccessTrigger : CalletorBehaviour
{
	private bool mIsWithin = false;

	void OnTriggerEnter(Collider other)
	{
		if (PlayerManager.Get().IsPlayer(other.gameObject))
		{
			mIsWithin = true;

			// mIsWithin is set before this check, so it follows the player's presence even when
			// the mainland is already unlocked.
			if ( !NavigationManager.Get.MainlandIsLocked ) return;

			TutorialUIManager.Get().TriggerTutorialEventAlways(
				TutorialUIManager.Events.Unlock);

		}
	}

	void OnTriggerExit(Collider other)
	{
		if (PlayerManager.Get().IsPlayer(other.gameObject))
		{
			mIsWithin = false;
		}
	}
}
