/*
 * Holds one scene-wide list of picked-up inventory items behind a static accessor and reports each
 * pickup to the achievement system. AddItem stores the item, then adds one to an interaction
 * counter keyed by the item's type name and one to a pickup counter keyed by its achievement key.
 */
using System.Collections.Generic;
using UnityEngine;

public class InventoryManager : CalletorBehaviour
{
    public List<InventoryItem> mInventoryItemList;

    public InventoryManager()
    {
    }

    private static InventoryManager sInventoryManager = null;

    public static InventoryManager Get()
    {
        return sInventoryManager;
    }
    
    protected override void Awake()
    {
        base.Awake();
        // A second copy destroys itself and returns before it can take the static slot, so the
        // first copy and its list are kept.
        if (sInventoryManager != null && sInventoryManager != this)
        {
            DebugUtils.LogWarning("InventoryManager - we were instantiating a second copy of InventoryManager, so destroying this instance");
            DestroyImmediate(this, true);
            return;
        }

        sInventoryManager = this;

        mInventoryItemList = new List<InventoryItem>();
    }

    public void AddItemToList(InventoryItem inventoryItem)
    {
        mInventoryItemList.Add(inventoryItem);
    }

    public void AddItem(InventoryItem inventoryItem)
    {
        AddItemToList(inventoryItem);
        AchievementManager.Get.IncrementInteractionAchievement(inventoryItem.meInventoryType.ToString(), 1);
        AchievementManager.Get.IncrementPickupAchievement(inventoryItem.mAchievementKey, 1);
    }
}
