/*
 * Achievement keyed by a name such as "Pearl" that fires when exactly one achieved interaction has
 * that name as a classification.
 */
using UnityEngine;

public class AreaUnlockableAchievementEvent : AchievementEvent
{
    public AreaUnlockableAchievementEvent(string xName)
	{
        EventName = xName;
	}

    public override bool AchievedTest
    {
        get
        {
            if (AchievementManager.Get.GetCurrentInteractionAchievementCount(this.EventName) == 1)
            {
                // AchieveCount rises on every check that passes, so the collectable event fires
                // only on the first pass.
                AchieveCount++;

                if (AchieveCount == 1)
                {
					DebugUtils.Log("Area unlockable " + this.EventName);

                    AchievementCollectablesManager.Get.TriggerAchievementEvent(this.EventName);

                    return true;
                }
            }

            return false;
        }
    }
}
