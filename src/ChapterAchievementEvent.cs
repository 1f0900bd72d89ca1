/*
 * Chapter completion test, run through AchievementManager.CheckChapterAchievement. A chapter is
 * achieved when its interaction or river goal is met, the player has enough dinosaur and bug
 * followers, and the GPS terrain goal is met. The first success logs analytics and starts the
 * celebration. Matching uses the chapter name (EventName) as a classification on interaction,
 * terrain and river assets.
 */
using UnityEngine;
using System;

[Serializable]
public class ChapterAchievementEvent : AchievementEvent
{
	public Chapter mChapter;
	
	public bool Achieved;

	bool mInitialised;
	
	public ChapterAchievementEvent(Chapter xChapter)
	{
		EventName = xChapter.objName;
		mChapter = xChapter;
		mInitialised = true;
		Achieved = false;
	}

    public override bool AchievedTest
    {
        get 
        {
            if (!mInitialised)
                return false;

            if (mChapter == null)
                return false;

            bool bDinoRequirementsMet = (PlayerManager.Get().CountDinoFollowers() >= mChapter.dinoCount);
            bool bBugRequirementsMet = (PlayerManager.Get().CountBugFollowers() >= mChapter.bugCount);

			if (IsInteractionAchieved() || IsTerrainRiverAchieved())
			{
				if (bDinoRequirementsMet && bBugRequirementsMet && IsGPSAchieved())
				{
					DebugUtils.LogMessage("ChapterAchievementEvent: WOULD have ended the day now, as chapter has been achieved. Not going to now, though!");

					// Achieved stays true afterwards, so later passing checks return true without
					// repeating the analytics or the celebration.
					if (!Achieved)
					{
						AnalyticsManager.Get.LogTaleEndedSuccessfully(mChapter);
						ChapterManager.Get().ChapterOver_Celebration();
					}

					Achieved = true;
					return true;
				}
			}
            return false;
        }
    }

	/// <summary>
	/// An actionCount of zero passes outright. Otherwise any single interaction tagged with the
	/// chapter name needs a ChapterCount of at least actionCount; for example, actionCount 3 passes
	/// when one tagged interaction has a count of 3.
	/// </summary>
	bool IsInteractionAchieved()
	{
		bool result = ((mChapter.actionCount == 0) ? true : false );

		if(result == false)
			foreach (InteractionAchievementEvent lInteractionAchievment in AchievementManager.Get.mInteractionAssetAchievementEvents)
			{
				if (AchievementManager.Get.InteractionPropertyCount(lInteractionAchievment.InteractionAsset, EventName) > 0)
				{
					if(lInteractionAchievment.ChapterCount >= mChapter.actionCount)
						result = true;
				}
			}

		return result;
	}

	bool IsGPSAchieved()
	{
		bool result = true;

		if(mChapter.gpsCount > 0)
		{
			result = false;

			foreach(TerrainAchievementEvent lTerrainAchievment in AchievementManager.Get.mTerrainAchievementEvents)
			{
				if (AchievementManager.Get.TerrainPropertyCount(lTerrainAchievment.TerrainAssetData, EventName) > 0)
				{
					if(lTerrainAchievment.AchieveCount >= 1)
						result = true;
				}
			}
		}

		return result;
	}

	/// <summary>
	/// Zero passes outright; otherwise the number of tagged rivers with a nonzero chapter count is
	/// compared with actionCount, so actionCount 2 needs two such rivers.
	/// </summary>
	bool IsTerrainRiverAchieved()
	{
		bool result = ((mChapter.actionCount == 0) ? true : false );

		if(GetRiverCount() >= mChapter.actionCount)
			result = true;

		return result;
	}

	int GetRiverCount()
	{
		int result = 0;

		foreach(RiverAchievementEvent lRiverAchievment in AchievementManager.Get.mRiverAchievementEvents)
		{
			if (AchievementManager.Get.RiverPropertyCount(lRiverAchievment.RiverAssetData, EventName) > 0)
			{
				if (lRiverAchievment.ChapterCount > 0)
					result ++;
			}
		}

		return result;
	}
}
