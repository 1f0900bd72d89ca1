/*
 * Holds an inventory entry's type, prefab, colour and achievement key, and a berry subclass adds a
 * BerryColor. Each class can be copied by constructor or by a DeepCopy built on MemberwiseClone.
 */
using UnityEngine;

[System.Serializable]
public class InventoryItem
{
	public eInteractionType meInventoryType;
	public GameObject mPrefab;
	public Color mColor;
	public string mAchievementKey;
	public bool Latch;
	
	public InventoryItem()
	{        
	}
	
	public InventoryItem(InventoryItem xItem)
	{
		meInventoryType 	= xItem.meInventoryType;
		mPrefab   			= xItem.mPrefab;
		mColor 				= xItem.mColor;
		mAchievementKey 	= xItem.mAchievementKey;
	}
	
    /// <summary>
    /// MemberwiseClone already copies every field. The prefab reference is shared, not duplicated.
    /// </summary>
    public InventoryItem DeepCopy()
    {
        InventoryItem copy = (InventoryItem)this.MemberwiseClone();
		
		copy.meInventoryType 	= meInventoryType;
		copy.mPrefab   			= mPrefab;
		copy.mColor 			= mColor;
		copy.mAchievementKey 	= mAchievementKey;

        return copy;
    }
}

// Override for berry to include colour value
public class InventoryBerry : InventoryItem
{
	public BerryColor ColorOfBerry;
	
	public InventoryBerry()
	{
	}
	
	/// <summary>
	/// Copies the four shared fields from a plain item and adds the berry colour.
	/// </summary>
	public InventoryBerry(InventoryItem parent, BerryColor colorOfBerry)
	{
		meInventoryType 	= parent.meInventoryType;
		mPrefab				= parent.mPrefab;
		mColor				= parent.mColor;
		mAchievementKey		= parent.mAchievementKey;
		ColorOfBerry		= colorOfBerry;
	}
	
    public InventoryBerry DeepCopy()
    {
        InventoryBerry copy = (InventoryBerry)this.MemberwiseClone();
		
		
		copy.meInventoryType 	= meInventoryType;
		copy.mPrefab   			= mPrefab;
		copy.mColor 			= mColor;
		copy.mAchievementKey 	= mAchievementKey;
		copy.ColorOfBerry		= ColorOfBerry;
		
        return copy;
    }
}
