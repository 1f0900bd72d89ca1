/*
 * Achievement for one river mesh asset, keyed by its object name.
 */
using System;

[Serializable]
public class RiverAchievementEvent : AchievementEvent
{
	public RiverMeshAsset RiverAssetData;
	
	public RiverAchievementEvent(RiverMeshAsset xRiverData)
	{
		RiverAssetData = xRiverData;
		EventName = xRiverData.objName;
	}
}
