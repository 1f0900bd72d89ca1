/*
 * Collection screen. Show first loads every texture under Resources "Textures/Collection" into
 * TextureIcons, keyed by texture name, so that Initialize can look icons up by pickup key.
 * Initialize sorts the manager's pickup events and builds one row per event, skipping keys that
 * start with "decal" or "berryColor". Rows stretch freely for half a second and are then fixed.
 * Hide destroys the rows and drops the texture dictionary. GoBack clears the recent-collectables
 * list and returns to the title screen or the exploration UI, depending on the active scene.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class CollectionsScreenMenuHandler : Menu
{
    public TweenPosition            BackButton;
    public GameObject               FossilePickUpObject;
    public UITable                  Table;
    private List<CollectableDragItem> mListOfDragItems;

    public Dictionary<string, Texture2D> TextureIcons { get; private set; }

    protected override void Awake()
    {
        base.Awake();
        CurrentMenuType = MenuManager.MenuType.Collections;
    }

    public override void Show()
    {
		BackButton.ResetToBeginning();
		// Must run before Initialize, which reads TextureIcons.
		LoadTextures();
        base.Show();
        Initialize();
	    BackButton.PlayForward();
    }

    public override void Hide()
    {
        base.Hide();
        // Rows are destroyed before the textures they display are released.
        CleanScrollView();
		UnLoadTextures();
    }

    void CleanScrollView()
    {
        if(mListOfDragItems == null)
        {
            mListOfDragItems = new List<CollectableDragItem>();
            return;
        }

        while (mListOfDragItems.Count > 0)
        {
            CollectableDragItem toRemove = mListOfDragItems[0];
            mListOfDragItems.RemoveAt(0);
            DestroyImmediate(toRemove.gameObject);
        }
        mListOfDragItems = new List<CollectableDragItem>();
    }

    private void Initialize()
    {
        // Without an active profile, no rows are built and the table stays empty.
        if (UserProfileManager.Get == null || UserProfileManager.Get.FetchActiveProfile() == null)
        {
            return;
        }

        mListOfDragItems = new List<CollectableDragItem>();

        var ageBand = UserProfileManager.Get.FetchActiveProfile().GetAgeBand();
        List<PickupAchievementEvent> pick = AchievementManager.Get.mPickupAchievementEvents;

        // Sorts the manager's list in place, before filtering, so skipped entries are still
        // reordered.
        SortPickups(pick, ageBand);
        foreach (var pickupEvent in pick)
        {
            string pickupKey = pickupEvent.PickupData.key;

			// Decal and berry colour pickups never get a row.
			if(pickupKey.StartsWith("decal") || pickupKey.StartsWith("berryColor"))
			{ continue; }

            GameObject imageMessageGameObject = (GameObject)Instantiate(FossilePickUpObject);
            Transform followupTransform = imageMessageGameObject.transform;
            followupTransform.parent = Table.transform;
            followupTransform.localScale = Vector3.one;
            imageMessageGameObject.name = ageBand == ProfileAgeBands.FourFive ? pickupEvent.PickupData.kids4to5Name : pickupEvent.PickupData.kids6to7Name;
            var strech = imageMessageGameObject.GetComponent<UIStretch>();

            strech.container = Table.transform.parent.gameObject;
            strech.runOnlyOnce = false;
            strech.enabled = true;



            var script = imageMessageGameObject.GetComponent<CollectableDragItem>();

            Texture2D pickupTexture = null;
            // A pickup with no texture of the same name passes null, and the row keeps its default
            // icon.
            if (TextureIcons.ContainsKey(pickupEvent.PickupData.key))
            {
                pickupTexture = TextureIcons[pickupEvent.PickupData.key];
            }

            var recentlyAddedItemKeys = AchievementManager.Get.RecentlyAchieved.RecentCollectedList;


            // Matched by pickup key against the recent-collectables list, which GoBack clears.
            var isNewItemCollected = recentlyAddedItemKeys.Contains(pickupEvent.PickupData.key);

            script.Initialize(pickupEvent, ageBand, pickupTexture, isNewItemCollected);

            mListOfDragItems.Add(script);
        }
        Table.repositionNow = true;
        StartCoroutine(StretchAgain());
    }

    private void SortPickups(List<PickupAchievementEvent> pickupAchievementEvents, ProfileAgeBands ageBand)
    {
        // Null names come first. Next, collected items come before uncollected ones, and only then
        // does name order decide. Example: collected "Zebra" comes before uncollected "Ant".
        pickupAchievementEvents.Sort((x, y) =>
            {
                var thisString = ageBand == ProfileAgeBands.FourFive ? x.PickupData.kids4to5Name : x.PickupData.kids6to7Name;
                var stringToCompareTo = ageBand == ProfileAgeBands.FourFive ? y.PickupData.kids4to5Name : y.PickupData.kids6to7Name;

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
                
                if(x.CheckIfAchieved() != y.CheckIfAchieved())
                {
                    if (x.CheckIfAchieved())
                    {
                        return -1;
                    }
                    else
                    {
                        return 1;
                    }
                }

                return thisString.CompareTo(stringToCompareTo);
            }
        );
    }

    IEnumerator StretchAgain()
    {
        // After half a second of layout, stretching is fixed and each UIStretch is disabled.
        yield return new WaitForSeconds(0.5f);
        foreach (CollectableDragItem items in mListOfDragItems)
        {
            UIStretch strech = items.gameObject.GetComponent<UIStretch>();
            strech.runOnlyOnce = true;
            strech.enabled = false;
        }
        yield return 1;
    }

	private void LoadTextures()
	{
		var pathToCollectionIcons = "Textures/Collection";
		TextureIcons = new Dictionary<string, Texture2D>();
		var texturesList = Resources.LoadAll<Texture2D>(pathToCollectionIcons);

		foreach (var tex in texturesList)
		{
			// Dictionary.Add throws on a repeated key, so texture names in the folder must be
			// unique.
			TextureIcons.Add(tex.name, tex);
		}
	}

	private void UnLoadTextures()
	{
		if(TextureIcons != null)
		{
			TextureIcons.Clear();
		}

		// Replaced with an empty dictionary rather than left null, so lookups after Hide find
		// nothing instead of failing.
		TextureIcons = new Dictionary<string, Texture2D>();
	}

    public void GoBack()
    {
        AchievementManager.Get.ClearRecentCollectableList();

        // The back target depends on the scene: the title screen in the front-end scene, the
        // exploration UI anywhere else.
        if (SceneManager.Get.ActiveScene == SceneManager.SCENE_ID.eFRONT_END_SCENE)
        {
            MenuManager.Get.ShowMenuByType(MenuManager.MenuType.TitleScreen);
        }
        else
        {
            MenuManager.Get.ShowMenuByType(MenuManager.MenuType.ExplorationUI);
        }
    }
}
