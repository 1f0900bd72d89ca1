/*
 * Serialized record of recently collected pickup keys and award names, which AchievementManager
 * saves to disk; both lists start empty.
 */
using System.Collections.Generic;

public class RecentAchievements
{
    public RecentAchievements()
    {
        this.RecentCollectedList = new List<string>();
        this.RecentAwards = new List<string>();
    }

    public List<string> RecentCollectedList { get; set; }

    public List<string> RecentAwards { get; set; }

    /// <summary>
    /// Returns 0 when the list property has been set to null instead of throwing.
    /// </summary>
    public int RecentCollectionsCount
    {
        get
        {
            if (this.RecentCollectedList == null)
                return 0;

            return RecentCollectedList.Count;
        }
    }

    public int RecentAwardsCount
    {
        get
        {
            if (this.RecentAwards == null)
                return 0;

            return RecentAwards.Count;
        }
    }
}
