/*
 * Achievement for one terrain asset, keyed by its object name.
 */
using System;

[Serializable]
public class TerrainAchievementEvent : AchievementEvent
{
	public TerrainAsset TerrainAssetData;
	
	
	public TerrainAchievementEvent(TerrainAsset xTerrainData)
	{
		TerrainAssetData = xTerrainData;
		EventName = xTerrainData.objName;
	}
	
	/// <summary>
	/// AchieveCount is the chapter count, so resetting chapter counts also clears terrain presence.
	/// </summary>
	public override int AchieveCount
	{
		get { return ChapterCount; }
		set { ChapterCount = value; }
	}

}
