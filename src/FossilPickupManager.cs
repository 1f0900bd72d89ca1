/*
 * Acts as a shared access point for spawning fossil pickups. CreateFossil wraps a fossil prefab
 * inside a levitating pickup object and fills in its inventory data, and CreateRandomFossil
 * chooses which fossil to make.
 */
using System.Collections.Generic;
using UnityEngine;

[System.Serializable]
public class FossilPickupPrefab
{
}

public class FossilPickupManager : CalletorBehaviour
{
	public GameObject BasicPickupObject;

	public float PickupLevitationHeight = 1.0f;

	public List<GameObject> FossilList = new List<GameObject>();

	private static FossilPickupManager sFossilPickupManager;

	public static FossilPickupManager Get()
	{
		return sFossilPickupManager;
	}

    protected override void Awake()
    {
        // The first instance to wake becomes the shared one, and later instances are not
        // registered.
        if (sFossilPickupManager == null)
        {
            sFossilPickupManager = this;
        }
    }

	// Use this for initialization
	void Start()
	{

	}

	// Update is called once per frame
	void Update()
	{

	}

	public GameObject CreateRandomFossil()
	{
		int max = FossilList.Count;

		if (NavigationManager.Get.MainlandIsLocked)
		{
			// Random.Range with ints excludes the upper bound, so only indices 0 to 2 can be
			// picked while the mainland is locked.
			max = 3;
		}

		int id = Random.Range(0, max);

		return CreateFossil(id);
	}

    public GameObject CreateFossil(int i)
    {
		GameObject levitationGo = null;

		// An out-of-range index, including a random pick on an empty list, returns null.
		if (i < FossilList.Count)
		{
			levitationGo = (GameObject)Object.Instantiate(BasicPickupObject, Vector3.zero, Quaternion.identity);

			if (levitationGo != null)
			{
				GameObject fossilGo = (GameObject)Object.Instantiate(FossilList[i], Vector3.zero, Quaternion.identity);

				if (fossilGo != null)
				{
					fossilGo.transform.parent = levitationGo.transform;
				}

				Pickup p = levitationGo.GetComponent<Pickup>();

				if (p != null)
				{
					p.mInventoryItem.mPrefab = fossilGo.gameObject;

					// The key is the prefab name with "Pickup" removed and then lowercased, so
					// "ClawPickup" becomes "claw".
					p.mInventoryItem.mAchievementKey = FossilList[i].name.Replace("Pickup", string.Empty);

					p.mInventoryItem.mAchievementKey = p.mInventoryItem.mAchievementKey.ToLower();
				}
			}
		}

		return levitationGo;
    }
}
