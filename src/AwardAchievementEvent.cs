/*
 * Award achievement whose TargetCount, set in AchievementManager.Initialise, counts classification
 * matches for the award name across pickup assets, or across interactions when no pickup matches.
 */
using System;

[Serializable]
public class AwardAchievementEvent : AchievementEvent
{
	public DesignAssetAward AwardAsset;

	public int TargetCount;
	
	
	public AwardAchievementEvent(DesignAssetAward xAward)
	{
		AwardAsset = xAward;
        EventName = xAward.kids6to7AwardName;
	}

    public override bool AchievedTest
    {
        get 
        {
            bool lAchievedMet = false;

            // Passes when the number of achieved pickups matching the award name equals
            // TargetCount, and otherwise tries achieved interactions; for example, a target of 3
            // with three matching achieved pickups passes.
            if (TargetCount == AchievementManager.Get.GetCurrentPickupAchievementCount(this.EventName))
            {
                AchievementManager.Get.IncrementAwardAchievement(EventName, 1);

                lAchievedMet = true;
            }
            else if (TargetCount == AchievementManager.Get.GetCurrentInteractionAchievementCount(EventName))
            {
                AchievementManager.Get.IncrementAwardAchievement(EventName, 1);

                lAchievedMet = true;
            }

            if (lAchievedMet)
            {
                // A pass records the award in the recent list on disk and queues an on-screen
                // notification.
                AchievementManager.Get.AddNewAward(AwardAsset.kids6to7AwardName);

                string lAchievement = TextManager.Get.RequestText("WORD_ACHIEVEMENT");

                NotificationMessageQueue lNotificationQueue = MenuManager.Get.ExplorationUI.NotificationQueue;

                lNotificationQueue.ShowAchivementNotification(lAchievement, AwardAsset.kids6to7AwardName);

                DebugUtils.Log("Darwin " + AwardAsset.kids6to7DarwinDescription);
            }

            return lAchievedMet;
        }
    }
}
