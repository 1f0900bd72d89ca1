/*
 * Builds the awards list on every Show. It first checks that there is an achievement manager and
 * an active profile. It then sorts the manager's award events by name for the profile's age band
 * and creates one prefab row per event under ItemsTable. Rows whose event name is in the
 * recent-awards list are marked new. Stretching runs continuously until StopStretching switches it
 * to run-once after half a second. Rows are destroyed in OnDisable, and OnClickBack clears the
 * recent list before returning to the exploration UI.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class AwardsScreenMenuHandler : Menu
{
    public TweenPosition    BackButton;
    public GameObject       PrefabOfAchivement;
    public UITable          ItemsTable;
    private List<AchievementViewItem> mAchievementViewItems;

    protected override void Awake()
    {
        base.Awake();
        CurrentMenuType = MenuManager.MenuType.AwardsScreen;
    }

    void OnDisable()
    {
        CleanScrollView();
    }

    public override void Hide()
    {
        base.Hide();
    }

    public override void Show()
    {
		// The back button tween is reset before showing and played after the rows are built, so it
		// slides in every time.
		BackButton.ResetToBeginning();
        base.Show();
        Initialize();
	    BackButton.PlayForward();
    }

    public void Initialize()
    {
        if (AchievementManager.Get == null)
        {
            DebugUtils.LogWarning(" AchievementManager.Get Is NULL in AchievementViewItem.Initialize()");
            return;
        }

        
        if (UserProfileManager.Get.FetchActiveProfile() == null)
        {
            DebugUtils.LogWarning("We dont have active Profile to Load");
            return;
        }

        // Sorting happens in place on the manager's own list, so its order changes for every other
        // user of that list.
        List<AwardAchievementEvent> awardAchievementEvents = AchievementManager.Get.mAwardAchievementEvents;
        SortAchievements(awardAchievementEvents, UserProfileManager.Get.FetchActiveProfile().GetAgeBand());
        mAchievementViewItems = new List<AchievementViewItem>();
        foreach (AwardAchievementEvent ae in awardAchievementEvents)
        {
            GameObject followup = (GameObject)Instantiate(PrefabOfAchivement);
            Transform followupTransform = followup.transform;
            followupTransform.parent = ItemsTable.transform;
            followupTransform.localScale = Vector3.one;
            followupTransform.localRotation = Quaternion.identity;
            followupTransform.localPosition = Vector3.zero;

            var recentlyAddedItemsEventNames = AchievementManager.Get.RecentlyAchieved.RecentAwards;
            // Matched by event name against the recent-awards list. OnClickBack empties that list,
            // so the "new" marks last until the player leaves this screen.
            var isNew = recentlyAddedItemsEventNames.Contains(ae.EventName);
            
            AchievementViewItem achievementViewItem = followup.GetComponent<AchievementViewItem>();
            achievementViewItem.Initialize(ae, isNew);
            mAchievementViewItems.Add(achievementViewItem);

            // Each row stretches against the table's parent and keeps re-stretching while the
            // table lays out.
            var strech = followup.GetComponent<UIStretch>();
            strech.container = ItemsTable.transform.parent.gameObject;
            strech.runOnlyOnce = false;
            followup.SetActive(true);
        }
        ItemsTable.Reposition();
		// Positions rows now and also flags the table to reposition again on its next update.
		ItemsTable.repositionNow = true;
        StartCoroutine(StopStretching());
    }

    IEnumerator StopStretching()
    {
        // After half a second of layout, each row is switched to stretch only once more.
        yield return new WaitForSeconds(0.5f);
        foreach (AchievementViewItem draggableItems in mAchievementViewItems)
        {
            (draggableItems).GetComponent<UIStretch>().runOnlyOnce = true;
        }
        yield return 1;
    }

    void CleanScrollView()
    {
        // A null list is only replaced with an empty one, since there are no rows to destroy.
        if(mAchievementViewItems == null)
        {
            mAchievementViewItems = new List<AchievementViewItem>();
            return;
        }

        while (mAchievementViewItems.Count > 0)
        {
            AchievementViewItem toRemove = mAchievementViewItems[0];
            mAchievementViewItems.RemoveAt(0);
            // Rows are destroyed immediately, so they are gone before the next Show rebuilds the
            // table.
            DestroyImmediate(toRemove.gameObject);
        }
        mAchievementViewItems = new List<AchievementViewItem>();
    }

    private void SortAchievements(List<AwardAchievementEvent> awardEvents, ProfileAgeBands ageBand)
    {
        // Null names sort first, and the rest use culture-aware string order. Example: null,
        // "Bee", "Ant" becomes null, "Ant", "Bee". Only the FourFive band uses the 4-to-5 names.
        awardEvents.Sort((x, y) =>
        {
            var thisString = ageBand == ProfileAgeBands.FourFive ? x.AwardAsset.kids4to5AwardName : x.AwardAsset.kids6to7AwardName;
            var stringToCompareTo = ageBand == ProfileAgeBands.FourFive ? y.AwardAsset.kids4to5AwardName : y.AwardAsset.kids6to7AwardName;

            if (thisString == null && stringToCompareTo == null)
            {
                return 0;
            }
            if (thisString == null)
            {
                return -1;
            }
            if (stringToCompareTo == null)
            {
                return 1;
            }
            return thisString.CompareTo(stringToCompareTo);
        });
    }

	public void OnClickBack()
	{
        AchievementManager.Get.ClearRecentlyAwardList();
		MenuManager.Get.ShowMenuByType(MenuManager.MenuType.ExplorationUI);
	}
}
