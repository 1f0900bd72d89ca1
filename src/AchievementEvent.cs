/*
 * Counts how often a named achievement event happened, using ChapterCount when chapter storage is
 * on, otherwise a text file named "achieved_" plus EventName.
 */
using UnityEngine;

[System.Serializable]
public class AchievementEvent
{
    public string EventName;
    public int ChapterCount;

    public virtual int AchieveCount
    {
        get
        {
            if (AchievementManager.Get.IsUsingChapterStorage())
            {
                return ChapterCount;
            }
            else
            {
                if (DataStorage.Get().DoesFileExist("achieved_" + EventName))
                {
                    string x = DataStorage.Get().ReadAllText("achieved_" + EventName);
                    int y = -1;
                    // If the text does not parse, TryParse sets y to 0, so the -1 is never
                    // returned.
                    int.TryParse(x, out y);
                    return y;
                }
                return 0;
            }
        }

        set
        {
            // The setter always adds one to ChapterCount, whatever value is assigned, while the
            // file gets the value itself.
            ChapterCount++;
            DataStorage.Get().WriteAllText("achieved_" + EventName, value.ToString());
        }
    }

    public bool CheckIfAchieved()
    {
        if (AchieveCount > 0)
        {
            return true;
        }

        // Subclasses can override AchievedTest to count as achieved with a zero count.
        return AchievedTest;
    }

    public virtual bool AchievedTest
    {
        get
        {
            return false;
        }
    }
}
