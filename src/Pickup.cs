/*
 * Represents a collectable item. When it is collected, BeginAnimation plays a sound and lifts and
 * spins the object with iTween. It also requests a storybook screenshot framing the item and the
 * player's head, and adds the inventory item to the inventory. OnAnimComplete then hides or
 * destroys the object. Awake turns berry items into InventoryBerry objects so the berry color goes
 * with them, and Start makes sure a visible model exists as a child.
 */
using UnityEngine;


public class Pickup : CalletorBehaviour
{
	public float AproachOffset = 1.0f;

	public bool MustBeTargetted = true;

	public bool mAnimating;

	GameObject mxGO;

	public InventoryItem mInventoryItem;

	public PlayerManager.DinosaurType DinosaurType;

	public PlayerManager.NutritionType NutritionType;

	public string NurturingPickUpID;

	public bool DeleteSelf;

	public Vector3 LastPosition
	{
		get
		{
			return mLastPosition;
		}
		set
		{
			mLastPosition = value;
		}
	}

	public Vector3 LastDelta
	{
		get
		{
			return mLastDelta;
		}
		set
		{
			mLastDelta = value;
		}
	}

	Vector3 mLastPosition;
	Vector3 mLastDelta;

	protected override void Awake()
	{
		// This runs before any collection, which lets BeginAnimation later cast berry items to
		// InventoryBerry.
		if (mInventoryItem.meInventoryType == eInteractionType.eBerries)
		{
			BerryColorSetting b = GetComponent<BerryColorSetting>();

			InventoryBerry i = new InventoryBerry(mInventoryItem, b.ColorId);

			mInventoryItem = i;
		}
	}

	// Use this for initialization
	void Start()
	{
		// The first child is taken as the model. An inventory prefab is spawned only when there
		// are no children; objects built by FossilPickupManager already hold their fossil as a
		// child.
		if (transform.childCount > 0)
		{
			mxGO = transform.GetChild(0).gameObject;
		}

		//fall back if we don't have any children.

		if (mxGO == null && mInventoryItem.mPrefab != null)
		{
			mxGO = (GameObject)Object.Instantiate(mInventoryItem.mPrefab, transform.position, transform.rotation); 

			if (mxGO != null)
			{
				mxGO.transform.parent = gameObject.transform;
			}
		}

	}

	public void Initialise()
	{
	}

	public void BeginAnimation()
	{
		//We only want to animate once..

		if (mAnimating)
		{
			return;
		}

		mAnimating = true;

		PlayPickupSFX();

		iTween.MoveTo(gameObject, iTween.Hash(
			"position", transform.position + transform.up * FossilPickupManager.Get().PickupLevitationHeight,
			"time", 1.5f, 
			"easetype", iTween.EaseType.easeOutQuint, 
			"onupdate", "OnUpdateSpin",
			"oncomplete", "OnAnimComplete"
			)); 

		//Do Camera Stuff

		System.Collections.Generic.List<Transform> TransformsToCentreOn = new System.Collections.Generic.List<Transform >();

		TransformsToCentreOn.Add(gameObject.transform);

		StorybookCameraTarget sct = PlayerManager.Get().PlayerBehavior.GetComponent<StorybookCameraTarget>();

		if (sct != null)
		{
			TransformsToCentreOn.Add(sct.HeadTarget);
		}

		string gameEventCaption = string.Empty;

		//Holder for Data

		StorybookEntryMetaData storybookEntryData = new StorybookEntryMetaData();

		StorybookTextData tn = gameObject.GetComponent<StorybookTextData>();

		if (tn != null)
		{
			storybookEntryData.StorybookEvent = tn.StorybookEvent;

			storybookEntryData.StorybookItem = tn.StorybookItem;

			// The storybook target name is looked up by the same achievement key that
			// FossilPickupManager builds from the prefab name.
			storybookEntryData.Target = AchievementManager.Get.GetPickupName(mInventoryItem.mAchievementKey);

			gameEventCaption = tn.GetGameEventCaption();
		}

		StorybookManager.Get.TakeScreenShot(gameEventCaption, Random.Range(0f, 0.3f), TransformsToCentreOn, storybookEntryData, true, false);

		// Berries and minerals also raise their tutorial events, while other types only add the
		// item.
		if (mInventoryItem.meInventoryType == eInteractionType.eBerries)
		{
			TutorialUIManager.Get().TriggerTutorialEvent(TutorialUIManager.Events.CollectBerry);

			InventoryManager.Get().AddItem(((InventoryBerry)mInventoryItem).DeepCopy());
		}
		else if (mInventoryItem.meInventoryType == eInteractionType.eMineral)
		{
			TutorialUIManager.Get().TriggerTutorialEvent(TutorialUIManager.Events.CollectMineral);

			InventoryManager.Get().AddItem(new InventoryItem(mInventoryItem));
		}
		else
		{
			InventoryManager.Get().AddItem(new InventoryItem(mInventoryItem));
		}
	}
	
	public void OnUpdateSpin()
	{
		// 359 × 2/3 is about 239 degrees per second around the local up axis, scaled by frame
		// time.
		transform.Rotate(new Vector3(0, 359 * Time.deltaTime * 0.6666667f, 0));
	}
	
	public void OnAnimComplete()
	{
		OnFadeOutComplete();
	}

    public void OnFadeOutComplete()
    {
        mAnimating = false;

		DebugUtils.Log("Fade Complete");

		// DeleteSelf chooses destruction; otherwise the object is only deactivated.
		if (!DeleteSelf)
		{
			gameObject.SetActive(false);
		}
		else
		{
			Destroy(gameObject);
		}
    }

	private void PlayPickupSFX()
	{
		switch(mInventoryItem.meInventoryType)
		{
			case eInteractionType.eBerries:
			{
				MasterAudio.PlaySound("UI_Pickup_Berry");
				break;
			}

			case eInteractionType.eFossil:
			{
				MasterAudio.PlaySound("UI_Pickup_Fossil");
				break;
			}

			case eInteractionType.eMineral:
			{
				// Minerals share the fossil pickup sound, and types not listed play nothing.
				MasterAudio.PlaySound("UI_Pickup_Fossil");
				break;
			}
		}
	}

	public void OnUpdateBounce(Vector3 f)
	{
		Vector3 delta = transform.position - LastPosition;

		DebugUtils.Log("Pickup delta = " + delta);

		// A bounce is a frame where motion turns from downward to upward, for example a last delta
		// y of −0.2 followed by +0.1.
		if (delta.y > 0)
		{
			if (LastDelta.y < 0)
			{
				//BOUNCE!
				MasterAudio.PlaySound3DAndForget("Impact_Berry", this.transform);
			}
		}

		LastPosition = transform.position;

		LastDelta = delta;
	}

    void OnDrawGizmos()
    {
    }
}
