using UnityEngine;

public class InterpolatedDrop : CalletorBehaviour
{
	private Collider mCol;

	void Start()
	{
		mCol = GetComponentInChildren<Collider>();

		NavMeshHit hit;

		int walkable = NavigationManager.Get.NavMeshWalkableMask;

		// Snaps the landing point to the nearest walkable NavMesh point within 1000 units.
		NavMesh.SamplePosition(transform.position, out hit, 1000.0f, walkable);

		// Each drop gets a random fall time so that several drops do not land in step.
		iTween.MoveTo(gameObject, iTween.Hash(
			"position", hit.position,
			"time", Random.Range(0.35f, 1.3f),
			"easetype", "easeoutbounce",
			"oncomplete", "DropComplete"
			));
	}

	public void DropComplete()
	{
		//fire a trigger event now the berry is dropped to ensure things like mineral detectors see it.

		if (mCol != null)
		{
			// Runs the player's trigger handling by hand, so that anything watching triggers sees
			// the collider at its landed spot.
			PlayerManager.Get().PlayerBehavior.ProcessOnTriggerEnter(mCol);
		}
	}

	private void OnDestroy()
	{
		if (mCol != null)
		{
			// Pairs with DropComplete so a destroyed drop is not left counted as entered.
			PlayerManager.Get().PlayerBehavior.ProcessOnTriggerExit(mCol);
		}
	}
}
