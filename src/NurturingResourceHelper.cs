/*
 * Finds a nearby reachable resource for one of the player dinosaur's needs and sends this object
 * along a navmesh path to it. FindResource turns the need, and for hunger the diet, into
 * interaction types and gathers matching pickups from NurturingResourceManager. It sorts them by
 * distance from this object and picks a path, which RenderPath hands to a ShowNavMeshPath on the
 * same object while recording a storybook screenshot. Callers poll IsFinished for arrival and can
 * call HoldingPattern to destroy the object after a delay.
 */
using UnityEngine;
using System.Collections.Generic;

public class NurturingResourceHelper : CalletorBehaviour
{
	public float CoolDownDuration;
	public float DirectionMultiplier;
	public Vector3 InitialDirection;

	private ShowNavMeshPath mPathing;
	private Vector3 mCollidePosition = Vector3.zero;
	private Ray mRay;
	private int mLayerMask;
	private Vector3 mDestination;

	private bool mHoldingPattern;

	public int MaximumPathingTests = 3;

	private List<Vector3> mHits = new List<Vector3>();

	void OnEnable()
	{
		mLayerMask = 1 << NavMesh.GetNavMeshLayerFromName("Terrain");
		NurturingResourceFootPrintGuide lFootPrints = GetComponentInChildren<NurturingResourceFootPrintGuide>();
		if (lFootPrints != null)
		{
			lFootPrints.SetFootprints(true);
		}
	}

	void OnDrawGizmos()
	{
		Gizmos.color = Color.cyan;
		Gizmos.DrawLine(mRay.origin, mRay.origin + (mRay.direction * 1000));
	}

	public bool FindResource(PlayerManager.NurturingType nurturingType)
	{
		List<eInteractionType> types = new List<eInteractionType>();

		switch (nurturingType)
		{
			case PlayerManager.NurturingType.Hunger:
				switch (PlayerManager.Get().PlayerBehavior.NutritionType)
				{
					case PlayerManager.NutritionType.Carnivorous:
						types.Add(eInteractionType.eMeat);
						break;
					case PlayerManager.NutritionType.Vegetarian:
						types.Add(eInteractionType.eGrass);
						break;
					case PlayerManager.NutritionType.Omnivore:
						types.Add(eInteractionType.eGrass);
						types.Add(eInteractionType.eMeat);
						break;
					default:
						return false;
				}
				break;
			case PlayerManager.NurturingType.Love:
				types.Add(eInteractionType.eMom);
				break;
			case PlayerManager.NurturingType.Thirst:
				types.Add(eInteractionType.eWater);
				break;
			case PlayerManager.NurturingType.Tired:
				types.Add(eInteractionType.eNest);
				break;
			default:
				return false;
		}

		List<Pickup> lPickups = new List<Pickup>();

		foreach (var item in types)
		{
			lPickups.AddRange(NurturingResourceManager.Get().GetResourcesOfType(item));
		}

		if (lPickups.Count < 1)
		{
			return false;
		}

		// With nearest first, the Love/Tired loop takes the closest pickup of the player's
		// dinosaur type, and the other branch path-tests only the closest few.
		lPickups.Sort(SortPickupFunction);

		bool foundPath = false;
		Vector3 destination = Vector3.zero;
		NavMeshPath lPath = new NavMeshPath();

		// Love and Tired use the first resource that matches the player's dinosaur type
		if (nurturingType == PlayerManager.NurturingType.Love || nurturingType == PlayerManager.NurturingType.Tired)
		{
			foreach (var item in lPickups)
			{
				if (item.DinosaurType == PlayerManager.Get().PlayerBehavior.DinosaurType)
				{
					// The destination is stored even if CalculatePath fails, but foundPath then
					// stays false and nothing is rendered. If no pickup matches the dinosaur type,
					// foundPath also stays false.
					foundPath = NavMesh.CalculatePath(transform.position, item.transform.position, NavigationManager.Get.NavMeshWalkableMask,
						lPath);
					destination = item.transform.position;
					break;
				}
			}
		}
		else
		{
			// Cap this number so that we dont iterate through every option.
			float lNavMeshDistance = float.MaxValue;
			int lowestIndex = 0;
			// Example: with MaximumPathingTests 3 and 5 pickups, only indices 0 to 2 are tested.
			// The shortest corner-to-corner path wins, not the nearest straight-line pickup.
			for (int i = 0, n = Mathf.Min(MaximumPathingTests, lPickups.Count); i < n; i++)
			{
				NavMeshPath lTemp = new NavMeshPath();

				if (NavMesh.CalculatePath(transform.position, lPickups[i].transform.position, NavigationManager.Get.NavMeshWalkableMask, lTemp))
				{
					float lAppxDistance = GetApproxPathLength(lTemp);

					if (lAppxDistance < lNavMeshDistance)
					{
						destination = lPickups[i].transform.position;
						lNavMeshDistance = lAppxDistance;
						lowestIndex = i;
						lPath = lTemp;

						foundPath = true;
					}
				}
			}
		}

		if (foundPath)
		{
			return RenderPath(lPath, destination);
		}

		return false;
	}

	/// <summary>
	/// Returns true even without a ShowNavMeshPath component. In that case mPathing stays null and
	/// IsFinished never returns true.
	/// </summary>
	public bool RenderPath(NavMeshPath xPathA, Vector3 xDestination)
	{
		mPathing = null;

		ShowNavMeshPath nav = GetComponent<ShowNavMeshPath>();
		if (nav != null)
		{
			nav.SetPath(xPathA, xDestination);
			mDestination = xDestination;
			mPathing = nav;
		}

		List<Transform> lReferencePoints = new List<Transform>();
		StorybookEntryMetaData lData = new StorybookEntryMetaData();
		string lText = "Followed some footprints";

		lData.StorybookEvent = eStorybookEvent.eInteract;
		lData.StorybookItem = eInteractionType.eFootPrints;
		StorybookManager.Get.TakeScreenShot(lText, 0, lReferencePoints, lData, true, false);

		return true;
	}

	public bool IsFinished()
	{
		if (mPathing != null && mPathing.IsDone())
		{
			return true;
		}
		return false;
	}

	public bool IsInHoldingPattern()
	{
		return mHoldingPattern;
	}

	public void HoldingPattern(float timer)
	{
		// Invoke calls RemoveMe by name after timer seconds, so the string must match the method
		// name.
		Invoke("RemoveMe", timer);
		mHoldingPattern = true;
	}

	public void RemoveMe()
	{
		Destroy(gameObject);
	}

	public Vector3 GetDestination()
	{
		return mDestination;
	}

	/// <summary>
	/// Example: corners (0,0,0), (3,0,0) and (3,4,0) give 3 + 4 = 7. Fewer than two corners give
	/// float.MaxValue, which never passes FindResource's strict less-than test against its starting
	/// float.MaxValue, so such a path is never chosen.
	/// </summary>
	float GetApproxPathLength(NavMeshPath xPath)
	{

		float lDistance = 0;
		if (xPath.corners.Length > 1)
		{
			for (int i = 1; i < xPath.corners.Length; ++i)
			{
				lDistance += Vector3.Distance(xPath.corners[i], xPath.corners[i - 1]);
			}
		}
		else
		{
			lDistance = float.MaxValue;
		}

		return lDistance;
	}

	/// <summary>
	/// Nulls sort first. The difference is clamped to -1, 0 or 1 before the int cast, so a gap such
	/// as 0.3 does not truncate to 0 and count as a tie.
	/// </summary>
	int SortPickupFunction(Pickup a, Pickup b)
	{
		if (a == null) { if (b == null) { return 0; } else { return -1; } }
		if (b == null) { return 1; }
		float AD = (transform.position - a.transform.position).sqrMagnitude;
		float BD = (transform.position - b.transform.position).sqrMagnitude;

		float thetaA = AD - BD;

		if (thetaA > 0) thetaA = 1;
		else if (thetaA < 0) thetaA = -1;

		return (int)thetaA;
	}

}
