/*
 * Achievement for one pickup asset, keyed by the pickup's key so that IncrementPickupAchievement
 * can find it.
 */
using System;

[Serializable]
public class PickupAchievementEvent : AchievementEvent
{	
    public DesignAssetPickup PickupData;

    public PickupAchievementEvent(DesignAssetPickup xPickup)
	{
        PickupData = xPickup;
        EventName = xPickup.key;
	}

}
