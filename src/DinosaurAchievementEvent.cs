/*
 * Achievement event for one dinosaur asset, keyed by the asset's object name.
 */
using System;

[Serializable]
public class DinosaurAchievementEvent : AchievementEvent
{
	public DinosaurAsset DinoAssetData;
	
	
	public DinosaurAchievementEvent(DinosaurAsset xDinoData)
	{
		DinoAssetData = xDinoData;
		EventName = xDinoData.objName;
	}
}
