/*
 * Holds the scene's pickups and props and answers which one the player is facing and near. Start
 * collects every Pickup into NurturingResources and every PickupProp into InteractivePickups. It
 * then recomputes, every half second, the pickup or prop that GetClosestPickUp returns.
 * GetClosestPickupOrProp runs a similar search on demand with a caller's range. Both searches
 * re-sort the shared lists in place by distance from the static xOrigin, so list order changes on
 * each call.
 */
using System.Collections.Generic;
using System;
using UnityEngine;

public class NurturingResourceManager : CalletorBehaviour
{
	public Pickup[] NurturingResources;
	public List<PickupProp> InteractivePickups = new List<PickupProp>();

	/// <summary>
	/// Reference point for SortPickupFunc, set by SortListsByDistance before each sort. Being
	/// static, it is shared by every instance.
	/// </summary>
	private static Vector3 xOrigin;
	private static NurturingResourceManager sNurturingResourceManager = null;


	private MonoBehaviour mClosestPickUp;

	public static NurturingResourceManager Get()
	{
		return sNurturingResourceManager;
	}

	protected override void Awake()
	{
		base.Awake();
		// Get returns the most recently awoken instance, or null before any Awake.
		sNurturingResourceManager = this;
	}

	void Start()
	{
		NurturingResources = (Pickup[])GameObject.FindObjectsOfType(typeof(Pickup));
		PickupProp[] lFound = (PickupProp[])GameObject.FindObjectsOfType(typeof(PickupProp));

		foreach (var item in lFound)
		{
			InteractivePickups.Add(item);
		}

		FindClosestPickUp();
	}

	/// <summary>
	/// Meat and grass pickups whose FoodPickUpHandler reports finished food are left out. Pickups
	/// without that component, and all other types, are kept whenever the inventory type matches.
	/// </summary>
	public List<Pickup> GetResourcesOfType(eInteractionType eType)
	{
		List<Pickup> lPickups = new List<Pickup>();
		foreach (var item in NurturingResources)
		{
			if (item.mInventoryItem.meInventoryType == eType)
			{
				bool lCanUse = true;
				// Do food checks.
				if ((eType == eInteractionType.eMeat) || (eType == eInteractionType.eGrass))
				{
					FoodPickUpHandler fp = item.GetComponent<FoodPickUpHandler>();
					if (fp != null)
					{
						if (fp.IsFoodFinished)
						{
							lCanUse = false;
						}
					}
				}
				if (lCanUse)
				{
					lPickups.Add(item);
				}
			}
		}

		return lPickups;
	}

	/// <summary>
	/// Takes the nearest resource within 5 units and 30 degrees of the player's facing, and the
	/// nearest prop within 5 units and 60 degrees. If only one is found it is returned; if both
	/// are, the one nearer to xMyPos is returned, provided it is within fRange. An animating prop
	/// is not returned by this search.
	/// </summary>
	public MonoBehaviour GetClosestPickupOrProp(Vector3 xMyPos, float fRange)
	{
		SortListsByDistance(xMyPos);
		MonoBehaviour lReturnMe = null;

		int lSphereCheckPickups = -1;
		int lConeCheckPickups = -1;

		bool getPrefTallBush = false;

		Vector3 forward = PlayerManager.Get().PlayerBehavior.GetForwardVector();
		Vector3 origin = PlayerManager.Get().PlayerBehavior.transform.position;

		for (int i = 0; i < NurturingResources.Length; ++i)
		{
			Vector3 toward = origin - NurturingResources[i].transform.position;
			// The lists are sorted nearest first, so the first entry beyond 5 units ends the scan.
			if (toward.magnitude > 5.0f)
			{
				break;
			}

			// toward points from the pickup to the player, so a positive dot means the pickup is
			// behind. Example: a pickup 3 units straight ahead gives a dot of -1 and an angle of
			// 0, so it is chosen.
			float aDot = Vector3.Dot(forward, toward.normalized);
			if (aDot > 0.0f) { continue; }

			float angleBetween = Vector3.Angle(toward * -1.0f, forward);
			if (angleBetween > 30.0f) { continue; }

			lSphereCheckPickups = i;
			break;
		}

		for (int i = 0; i < InteractivePickups.Count; ++i)
		{
			Vector3 toward = origin - InteractivePickups[i].transform.position;
			if (toward.magnitude > 5.0f)
			{
				break;
			}

			float aDot = Vector3.Dot(forward, toward.normalized);
			if (aDot > 0.0f) { continue; }

			float angleBetween = Vector3.Angle(toward * -1.0f, forward);
			if (angleBetween > 60.0f) { continue; }

			lConeCheckPickups = i;
			break;
		}


		if (lSphereCheckPickups == -1 && lConeCheckPickups == -1)
		{
			return null;
		}
		else if (lSphereCheckPickups == -1)
		{
			if (InteractivePickups[lConeCheckPickups].IsAnimating())
			{
				return null;
			}
			return InteractivePickups[lConeCheckPickups];
		}
		else if (lConeCheckPickups == -1)
		{
			return NurturingResources[lSphereCheckPickups];
		}
		else
		{
			if (NurturingResources[lSphereCheckPickups] == null)
			{
				return null;
			}

			if (InteractivePickups[lConeCheckPickups] == null)
			{
				return null;
			}

			float ADistance = (xOrigin - NurturingResources[lSphereCheckPickups].transform.position).sqrMagnitude;
			float BDistance = (xOrigin - InteractivePickups[lConeCheckPickups].transform.position).sqrMagnitude;

			float thetaA = ADistance - BDistance;

			// Positive means the resource is farther than the prop, so the prop is the candidate;
			// a tie goes to the resource. Example: squared distances 9 and 4 pick the prop, 2
			// units away, if fRange is at least 2.
			if (thetaA > 0)
			{
				if (Mathf.Sqrt(BDistance) <= fRange)
				{
					if (InteractivePickups[lConeCheckPickups].IsAnimating())
					{
						return null;
					}
					lReturnMe = InteractivePickups[lConeCheckPickups];
				}
			}
			else
			{
				if (Mathf.Sqrt(ADistance) <= fRange)
				{
					lReturnMe = NurturingResources[lSphereCheckPickups];
				}
			}
		}

		return lReturnMe;
	}

	public MonoBehaviour GetClosestPickUp()
	{
		return mClosestPickUp;
	}

	public void SortListsByDistance(Vector3 xMyPos)
	{
		xOrigin = xMyPos;
		Array.Sort(NurturingResources, SortPickupFunc);
		InteractivePickups.Sort(SortPickupFunc);
	}

	/// <summary>
	/// Nulls sort first, and the sign clamp keeps a gap such as 0.3 from truncating to a tie.
	/// </summary>
	public int SortPickupFunc(MonoBehaviour a, MonoBehaviour b)
	{
		if (a == null) { if (b == null) { return 0; } else { return -1; } }
		if (b == null) { return 1; }
		float AD = (xOrigin - a.transform.position).sqrMagnitude;
		float BD = (xOrigin - b.transform.position).sqrMagnitude;

		float thetaA = AD - BD;

		if (thetaA > 0) thetaA = 1;
		else if (thetaA < 0) thetaA = -1;

		return (int)thetaA;
	}

	public void RemoveProp(PickupProp pickupProp)
	{
		InteractivePickups.Remove(pickupProp);
	}

	private void FindClosestPickUp()
	{
		// Starts at once and repeats every 0.5 seconds.
		InvokeRepeating("GetClosestPickupOrPropToOrientateHead", 0.0f, 0.5f);
	}

	/// <summary>
	/// Uses a 60-degree cone for resources too and a fixed 1-unit range from the player, and stores
	/// the result rather than returning it. With no player or no props it returns early and keeps
	/// the previous result.
	/// </summary>
	private void GetClosestPickupOrPropToOrientateHead()
	{
		if (PlayerManager.Player == null || InteractivePickups.Count == 0)
		{
			return;
		}

		Vector3 lPlayerPos = PlayerManager.Player.transform.position;
		SortListsByDistance(lPlayerPos);

		MonoBehaviour lReturnMe = null;

		int lSphereCheckPickups = -1;
		int lConeCheckPickups = -1;

		Vector3 forward = PlayerManager.Get().PlayerBehavior.GetForwardVector();
		Vector3 origin = PlayerManager.Get().PlayerBehavior.transform.position;

		for (int i = 0; i < NurturingResources.Length; ++i)
		{
			Vector3 toward = origin - NurturingResources[i].transform.position;
			if (toward.magnitude > 5.0f)
			{
				break;
			}

			float aDot = Vector3.Dot(forward, toward.normalized);
			if (aDot > 0.0f) { continue; }

			float angleBetween = Vector3.Angle(toward * -1.0f, forward);
			if (angleBetween > 60.0f) { continue; }

			lSphereCheckPickups = i;
			break;
		}

		for (int i = 0; i < InteractivePickups.Count; ++i)
		{
			Vector3 toward = origin - InteractivePickups[i].transform.position;
			if (toward.magnitude > 5.0f)
			{
				break;
			}

			float aDot = Vector3.Dot(forward, toward.normalized);
			if (aDot > 0.0f) { continue; }

			float angleBetween = Vector3.Angle(toward * -1.0f, forward);
			if (angleBetween > 60.0f) { continue; }

			lConeCheckPickups = i;
			break;
		}


		if (lSphereCheckPickups == -1 && lConeCheckPickups == -1)
		{
			mClosestPickUp = null;
		}
		else if (lSphereCheckPickups == -1)
		{
			if (InteractivePickups[lConeCheckPickups].IsAnimating())
			{
				mClosestPickUp = null;
				return;
			}

			mClosestPickUp = InteractivePickups[lConeCheckPickups];
		}
		else if (lConeCheckPickups == -1)
		{
			mClosestPickUp = NurturingResources[lSphereCheckPickups];
		}
		else
		{
			if (NurturingResources[lSphereCheckPickups] == null)
			{
				mClosestPickUp = null;
				return;
			}

			if (InteractivePickups[lConeCheckPickups] == null)
			{
				mClosestPickUp = null;
				return;
			}

			float ADistance = (xOrigin - NurturingResources[lSphereCheckPickups].transform.position).sqrMagnitude;
			float BDistance = (xOrigin - InteractivePickups[lConeCheckPickups].transform.position).sqrMagnitude;

			float thetaA = ADistance - BDistance;

			if (thetaA > 0)
			{
				if (Mathf.Sqrt(BDistance) <= 1.0f)
				{
					if (InteractivePickups[lConeCheckPickups].IsAnimating())
					{
						mClosestPickUp = null;
						return;
					}
					lReturnMe = InteractivePickups[lConeCheckPickups];
				}
			}
			else
			{
				if (Mathf.Sqrt(ADistance) <= 1.0f)
				{
					lReturnMe = NurturingResources[lSphereCheckPickups];
				}
			}

			mClosestPickUp = lReturnMe;
		}
	}

	private float GetNurturingSpeedFactor()
	{
		return (float)DinoNurturingHandler.MAGIC_SCALING_VALUE / (float)NightTimeController.Get.PlaySessionLength;
	}
}
