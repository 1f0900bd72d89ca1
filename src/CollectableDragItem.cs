/*
 * Fills one collection row. Name and description are chosen by age band, and the collected state
 * switches the worn backgrounds, tick, frame, description and the object named Hide on or off. A
 * missing texture leaves the prefab's icon in place, and a row that is not collected has its icon
 * faded.
 */
using UnityEngine;

public class CollectableDragItem : CalletorBehaviour
{
	public UILabel Titile;
	public UILabel Description;
	public GameObject[] BGWorns;
	public GameObject Tick;
	public GameObject BoneFrame;
	public GameObject Hide;
	public UITexture Icon;

	public GameObject NewIcon;

    private PickupAchievementEvent mPickUpItem;
	
    public void Initialize(PickupAchievementEvent pickEvent, ProfileAgeBands ageBand, Texture2D texture, bool isRecentlyUnlcoked)
	{
		mPickUpItem = pickEvent;

		var pickData = mPickUpItem.PickupData;

		Titile.text = ageBand == ProfileAgeBands.FourFive ? pickData.kids4to5Name : pickData.kids6to7Name;
		Description.text = ageBand == ProfileAgeBands.FourFive ? pickData.kids4to5DarwinDescription : pickData.kids6to7DarwinDescription;

		// Sets visibility before the icon texture is assigned. The texture does not affect the
		// fade, since the fade changes only the colour.
		SetCollected(mPickUpItem.CheckIfAchieved());

		if(texture != null)
		{
			Icon.mainTexture = texture;			
		}

        NewIcon.SetActive(isRecentlyUnlcoked);
	}

	private void SetCollected(bool isCollected)
	{
		foreach (var item in BGWorns)
		{
			item.SetActive(isCollected);
		}
		Description.gameObject.SetActive(isCollected);
		Tick.SetActive(isCollected);
		BoneFrame.SetActive(isCollected);
		Hide.SetActive(isCollected);

	    if (!isCollected)
	    {
			// Lowers only alpha, to 0.25, and keeps the icon's tint. The collected case leaves the
			// colour unchanged.
			var color = Icon.color;
			color.a = 0.25f;
			Icon.color = color;
	    }
	}
}
