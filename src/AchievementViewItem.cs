/*
 * Fills one award row from an AwardAchievementEvent. Title and description come from the active
 * profile's age: under 7 uses the 4-to-5 strings, otherwise the 6-to-7 strings. The achieved state
 * then decides whether the icon, background and border show and how the two worn sprites are
 * tinted. Initialize has to run before SetAchieved, because it captures the colour that
 * SetAchieved restores.
 */
using UnityEngine;

public class AchievementViewItem : CalletorBehaviour
{
    public UILabel AchievementTitleLabel;
    public UILabel AchievementDescriptionLabel;
    public GameObject IconGameObject;
    public UISprite[] BGWorns;
    public GameObject Background;
    public GameObject Border;
    public GameObject NewIcon;

    /// <summary>
    /// Starting colour of the first worn sprite. Both worn sprites get it back when the award is
    /// achieved.
    /// </summary>
    private Color mBGWornsStartingColor;

    private void Start()
    {
    }

    private void Update()
    {
    }

    public void Initialize(AwardAchievementEvent achievementEvent, bool isNew)
    {
        // Read before any tinting, so the colour set in the prefab is kept. BGWorns needs at least
        // two entries for SetAchieved.
        mBGWornsStartingColor = BGWorns[0].color;

        var profile = UserProfileManager.Get.FetchActiveProfile();
        var award = achievementEvent.AwardAsset;

        // Age 6 picks the 4-to-5 name and age 7 picks the 6-to-7 name.
        AchievementTitleLabel.text = profile.Age < 7 ? award.kids4to5AwardName : award.kids6to7AwardName;
        AchievementDescriptionLabel.text = profile.Age < 7 ? award.kids4to5DarwinDescription : award.kids6to7DarwinDescription;

        SetAchieved(achievementEvent.CheckIfAchieved());

        NewIcon.SetActive(isNew);
    }

    private void SetAchieved(bool isAchieved)
    {
        if (isAchieved)
        {
            BGWorns[0].color = mBGWornsStartingColor;
            BGWorns[1].color = mBGWornsStartingColor;
        }
        else
        {
            // An award that is not achieved shows plain white worn sprites, and its icon,
            // background and border are hidden below.
            BGWorns[0].color = Color.white;
            BGWorns[1].color = Color.white;
        }

        IconGameObject.SetActive(isAchieved);
        Background.SetActive(isAchieved);
        Border.SetActive(isAchieved);
    }
}
