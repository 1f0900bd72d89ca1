using System.Collections.Generic;
using UnityEngine;

/*
 * Description	:	Class for Managing Achievements for various activates done in game by the player
 */
public class AchievementManager : CalletorBehaviour
{
    // Static Singleton Instance
    private static AchievementManager sAchievementManager = null;
	
	// Static Singleton Property
	public static AchievementManager Get { get { return sAchievementManager; } }
	
	// Interaction achievement events
	public List<InteractionAchievementEvent> mInteractionAssetAchievementEvents 
								= new List<InteractionAchievementEvent>();
	
	// Pickup achievement events
	public List<PickupAchievementEvent> mPickupAchievementEvents
								= new List<PickupAchievementEvent>();
	
	// Award achievement events
	public List<AwardAchievementEvent> mAwardAchievementEvents
								= new List<AwardAchievementEvent>();
	
	// Terrain achievement events
	public List<TerrainAchievementEvent> mTerrainAchievementEvents
								= new List<TerrainAchievementEvent>();
	
    // River achievement events
	public List<RiverAchievementEvent> mRiverAchievementEvents      
								= new List<RiverAchievementEvent>();
	
    // Dinosuars achievement events
	public List<DinosaurAchievementEvent> mDinosaurAchievementEvents      
								= new List<DinosaurAchievementEvent>();
	
    // Areaunlcok achievement events
	public List<AchievementEvent> mAreaUnlockables = new List<AchievementEvent>();
	
	// Chapter achievement events
	public ChapterAchievementEvent mChapterAchievement;
	
	public RecentAchievements RecentlyAchieved;

    string mTerrain_UIName = string.Empty;

	public bool mChapterAchievementCheck;

	public bool ClearPersistentData;

    bool mUpdateAchievements = false;

	bool mUseChapterStorage;

	/*
     * Name			: 	Awake
     * Description	: 	Initialise static singleton
     */
	protected override void Awake()
	{
		// Only the first instance becomes the singleton. A later one leaves the existing instance
		// in place.
		if (sAchievementManager == null)
        {
            sAchievementManager = this;
        }
	}
    void Update()
    {
        // Increment calls only set this flag. The checks then run at most once per frame, however
        // many increments arrive in that frame, in the order area unlockables, awards, chapter.
        if (mUpdateAchievements)
        {
            CheckAreaUnlockables();

            CheckAwardAchievements();

            CheckChapterAchievement();

            mUpdateAchievements = false;
        }
    }
	
	/// <summary>
	/// Must run after BRIMENIXInteractionManager has filled its asset dictionaries. The lists are
	/// never cleared, so a second call appends a second set of events.
	/// </summary>
	public void Initialise()
	{
		// Initialise PickupAchievementEvent list
		foreach (KeyValuePair<string, DesignAssetPickup> pair
		                                             in BRIMENIXInteractionManager.Get().designAssetPickups)
		{
			PickupAchievementEvent lPickupAchievement = new PickupAchievementEvent(pair.Value);
			if (lPickupAchievement != null)
				mPickupAchievementEvents.Add(lPickupAchievement);

		}
		
		// Initialise InteractionAssetAchievementEvent list
		foreach (KeyValuePair<string, ActionAsset> pair in BRIMENIXInteractionManager.Get().actionAssets)
		{
			InteractionAchievementEvent lInteractionAssetAchievment
                                 = new InteractionAchievementEvent(pair.Value);
			if (lInteractionAssetAchievment != null)
				mInteractionAssetAchievementEvents.Add(lInteractionAssetAchievment);
		}

		// Initialise TerrainAchievementEvent list
		foreach (KeyValuePair<string, TerrainAsset> pair in BRIMENIXInteractionManager.Get().terrainAssets)
		{
			TerrainAchievementEvent lTerrainAssetAchievment
                                 = new TerrainAchievementEvent(pair.Value);
			if (lTerrainAssetAchievment != null)
				mTerrainAchievementEvents.Add(lTerrainAssetAchievment);
		}
		
		// Initialise RiverAchievmentEvent list
		foreach (KeyValuePair<string, RiverMeshAsset> pair in BRIMENIXInteractionManager.Get().riverMeshAssets)
		{
			RiverAchievementEvent lRiverAchievment = new RiverAchievementEvent(pair.Value);
			if (lRiverAchievment != null)
				mRiverAchievementEvents.Add(lRiverAchievment);
		}
		
		// Initialise DinosaurAchievmentEvent list
		foreach (KeyValuePair<string, DinosaurAsset> pair in BRIMENIXInteractionManager.Get().dinosaurs)
		{
			DinosaurAchievementEvent lDinoAchievment = new DinosaurAchievementEvent(pair.Value);
			if (lDinoAchievment != null)
				mDinosaurAchievementEvents.Add(lDinoAchievment);
		}
		
		// Initialise AwardAchievementEvent list
		foreach (KeyValuePair<string, DesignAssetAward> pair 
			in BRIMENIXInteractionManager.Get().designAssetAwards)
		{
			// Get the target count for the award asset
			// This is count of pickups whose properties match the award assets
            int lTargetCount = GetPickupTargetCount(pair.Value.kids6to7AwardName);
			
			// If the target count is 0 then its not an pickup asset type
			// Get the target count for the award asset
			// This is count of interactions whose properties match the award assets
			if (lTargetCount == 0)
				lTargetCount = GetInteractionTargetCount(pair.Value.kids6to7AwardName);

			// Awards whose name matches no pickup or interaction field get a target of 0. They are
			// left out and can never be granted.
			if (lTargetCount > 0)
			{
	            AwardAchievementEvent lAwardAchievment = new AwardAchievementEvent(pair.Value);
	            if (lAwardAchievment != null)
		        {
                    lAwardAchievment.TargetCount = lTargetCount;
		            mAwardAchievementEvents.Add(lAwardAchievment);
		        }
			}
		}
		
        // Area unlockables are keyed by name. Each passes when exactly one achieved interaction
        // has a classification equal to that name.
        mAreaUnlockables.Add(new AreaUnlockableAchievementEvent("Pearl"));
        mAreaUnlockables.Add(new AreaUnlockableAchievementEvent("Lava Rock"));
        mAreaUnlockables.Add(new AreaUnlockableAchievementEvent("Bone Flute"));
        mAreaUnlockables.Add(new AreaUnlockableAchievementEvent("Stalagmite"));

		// Runs last so the recent list exists, loaded or freshly written, before any increment can
		// add to it.
		LoadRecentAchievements();
	}
	
	/*
	 * Name			:	IncrementAwardAchievement
	 * Description	:   Increment the count for the specified Award Achievement
	 * Parameters	:	xKey - key for the Award Achievement
	 * 					xValue - value to increment the count by
	 */
	public void IncrementAwardAchievement(string xKey, int value)
	{
		// There is no break, so every award sharing the key is incremented.
		foreach(AwardAchievementEvent lAwardAchievment in mAwardAchievementEvents)
		{
            if (lAwardAchievment.EventName == xKey)
			{
				int lCount = lAwardAchievment.AchieveCount;			


				lCount = lCount + value;
				lAwardAchievment.AchieveCount = lCount;
			}
		}

	}
	
	/*
	 * Name			:	IncrementPickupAchievement
	 * Description	:   Increment the count for the specified Pickup Achievement
	 * Parameters	:	xKey - key for the Terrain Achievement
	 * 					xValue - value to increment the count by
	 */
	public void IncrementPickupAchievement(string xKey, int value)
	{
		PickupAchievementEvent lFoundAchievement = null;
		foreach(PickupAchievementEvent lPickupAchievment in mPickupAchievementEvents)
		{
            // The loop only breaks when a count lands exactly on howMany, so every other entry
            // with this key is also incremented.
            if (lPickupAchievment.EventName == xKey)
			{
                lFoundAchievement = lPickupAchievment;
				int lCount = lPickupAchievment.AchieveCount;
				lCount = lCount + value;
                lPickupAchievment.AchieveCount = lCount;
				
				// Reaching exactly howMany logs, requests the per-frame checks and stops. Any
				// other resulting count also requests the per-frame checks.
				if (lCount == lPickupAchievment.PickupData.howMany)
				{
                    DebugUtils.Log("Darwin " + lPickupAchievment.PickupData.kids6to7DarwinDescription);
                    mUpdateAchievements = true;
					break;
				}
                else
                    mUpdateAchievements = true;
			}
		}

        // Fossil progress counts keys starting with "fossil" that have at least one pickup. With 6
        // fossil keys, 4 found exceeds 3 and gives FossilsHalf, while 3 found gives nothing. With
        // 7 keys the threshold is also 3, because of integer division. This runs on every fossil
        // increment, so the same tutorial event can be triggered again.
        if (xKey.StartsWith("fossil"))
        {
            int lAchieved = 0;
            int lTotalCount = 0;
            foreach (PickupAchievementEvent lPickupAchievment in mPickupAchievementEvents)
            {
                if (lPickupAchievment.EventName.StartsWith("fossil"))
                {
                    lTotalCount++;

                    if (lPickupAchievment.AchieveCount > 0)
                    {
                        lAchieved++;
                    }
                }
            }
            if (lAchieved == lTotalCount)
            {
                TutorialUIManager.Get().TriggerTutorialEvent(TutorialUIManager.Events.FossilsAll);
            }
            else if (lAchieved > (int)(lTotalCount / 2))
            {
                TutorialUIManager.Get().TriggerTutorialEvent(TutorialUIManager.Events.FossilsHalf);
            }
        }

        // Empty keys, berryColor keys and unknown keys stop here with no recent entry and no
        // notification. The fossil check above has already run for them.
        if (xKey.Equals(string.Empty) || xKey.StartsWith("berryColor") || lFoundAchievement == null)
        {
            return;
        }

        // Only the first pickup of a key enters the recent list, and the list is not saved here.
        // It is written on the next SaveRecentlyAchievedFile call. Later pickups still notify.
        if (lFoundAchievement.AchieveCount == 1)
        {
            if (RecentlyAchieved == null)
            {
                RecentlyAchieved = new RecentAchievements();
            }

            RecentlyAchieved.RecentCollectedList.Add(xKey);
        }

        NotificationMessageQueue lNotificationQueue = MenuManager.Get.ExplorationUI.NotificationQueue;

        DesignAssetPickup lPickupData = lFoundAchievement.PickupData;

        UserProfile lUserProfile = UserProfileManager.Get.FetchActiveProfile();

        // Players aged 7 and over get the 6to7 text; younger players get the 4to5 text.
        string lName = lUserProfile.Age >= 7 ? lPickupData.kids6to7Name : lPickupData.kids4to5Name;
        string lDescription = lUserProfile.Age >= 7 ? lPickupData.kids6to7DarwinDescription : lPickupData.kids4to5DarwinDescription;

        lNotificationQueue.ShowCollectableNotification(lName, lDescription);
	}

    /// <summary>
    /// Returns the age-specific name of the first entry with this key, or an empty string and a
    /// warning when no entry matches.
    /// </summary>
    public string GetPickupName(string xKey)
    {
        foreach (PickupAchievementEvent lPickupAchievment in mPickupAchievementEvents)
        {
            if (lPickupAchievment.EventName == xKey)
            {
                DesignAssetPickup lPickupData = lPickupAchievment.PickupData;

                UserProfile lUserProfile = UserProfileManager.Get.FetchActiveProfile();

                string lName = lUserProfile.Age >= 7 ? lPickupData.kids6to7Name : lPickupData.kids4to5Name;

                return lName;
            }
        }

        Debug.LogWarning("Key " + xKey + " not found");

        return string.Empty;

    }
	
	/*
	 * Name			:	IncrementInteractionAchievement
	 * Description	:   Increment the count for the specified Interaction Achievement
	 * Parameters	:	xKey - key for the Interaction Achievement
	 * 					xValue - value to increment the count by
	 */
	public void IncrementInteractionAchievement(string xKey, int value)
	{
		// Unlike the other increments, this stops at the first match, so later events sharing the
		// interaction type are never counted.
		foreach(InteractionAchievementEvent lInteractionAchievement
		        in mInteractionAssetAchievementEvents)
		{
            if (lInteractionAchievement.EventName == xKey)
			{
				int lCount = lInteractionAchievement.AchieveCount ;

				lCount = lCount + value;
				lInteractionAchievement.AchieveCount = lCount;
                mUpdateAchievements = true;
				break;
			}	
		}
	}
	
	/*
	 * Name			:	IncrementTerrainAchievement
	 * Description	:   Increment the count for the specified Terrain Achievement
	 * Parameters	:	xKey - key for the Terrain Achievement
	 * 					xValue - value to increment the count by
	 */
	public void IncrementTerrainAchievement(string xKey, int value)
	{
		// Terrain counts are exclusive. Every non-matching terrain is set to 0, and the matching
		// one is set to value. The area notification appears only when its UI name differs from
		// the last one shown.
		foreach(TerrainAchievementEvent lTerrainAchievment in mTerrainAchievementEvents)
		{
			if (lTerrainAchievment.EventName == xKey)
			{
				// For terrains AchieveCount is ChapterCount, so this is the value the chapter
				// GPS test reads.
				if (lTerrainAchievment.AchieveCount != value)
				{
					lTerrainAchievment.AchieveCount = value;
					mUpdateAchievements = true;
				}
                if (mTerrain_UIName != lTerrainAchievment.TerrainAssetData.UI_name)
                {
                    mTerrain_UIName = lTerrainAchievment.TerrainAssetData.UI_name;
                    MenuManager.Get.ExplorationUI.NotificationQueue.ShowAreaNotification(mTerrain_UIName);
                }
			}
			else
				lTerrainAchievment.AchieveCount = 0;					

		}
	}
	
	/*
	 * Name			:	IncrementRiverAchievement
	 * Description	:   Increment the count for the specified River Achievement
	 * Parameters	:	xKey - key for the River Achievement
	 * 					xValue - value to increment the count by
	 */
	public void IncrementRiverAchievement(string xKey, int value)
	{
		foreach(RiverAchievementEvent lRiverAchievment in mRiverAchievementEvents)
		{	
            if (lRiverAchievment.EventName == xKey)
			{
				int lCount = lRiverAchievment.AchieveCount;
				lCount = lCount + value;				
				lRiverAchievment.AchieveCount = lCount;

                // The river notification is shown on every increment, not only the first.
                MenuManager.Get.ExplorationUI.NotificationQueue.ShowAreaNotification(lRiverAchievment.RiverAssetData.UI_name);

                mUpdateAchievements = true;
			}
		}
	}
	
	/*
	 * Name			:	IncrementDinosaurAchievement
	 * Description	:   Increment the count for the specified Dinosaur Achievement
	 * Parameters	:	xKey - key for the Dinosur Achievement
	 * 					xValue - value to increment the count by
	 */
	public void IncrementDinosaurAchievement(string xKey, int value)
	{
		foreach(DinosaurAchievementEvent lDinoAchievment in mDinosaurAchievementEvents)
		{
            if (lDinoAchievment.EventName == xKey)
			{
				int lCount = lDinoAchievment.AchieveCount;
				lCount = lCount + value;				
				lDinoAchievment.AchieveCount = lCount;
                mUpdateAchievements = true;
			}	
		}
	}

	/// <summary>
	/// An unknown chapter leaves the previous chapter event and all counts unchanged. A found one
	/// replaces the event and zeroes every chapter count.
	/// </summary>
	public void SetChapterAchievement(int currentChapter)
	{
        Chapter lChapter = ChapterManager.Get().GetChapter(currentChapter);
		if (lChapter != null)
		{
			ChapterAchievementEvent lChapterAchievement
                                  = new ChapterAchievementEvent(lChapter);
			if (lChapterAchievement != null)
			{
				mChapterAchievement = lChapterAchievement;		

				//Reset all of the achievements for the new chapter to 0.
				ResetChapterAchievements();
			}
		}
	}
	
	/*
	 * Name			:	CheckAwardAchievements
	 * Description	:   Check each Award Achievement to see if its threshhold has been reached.
	 */
	public void CheckAwardAchievements()
	{
		foreach (AwardAchievementEvent lAwardAchievement in mAwardAchievementEvents)
		{
			if (lAwardAchievement != null)
				lAwardAchievement.CheckIfAchieved();
		}
	}

    public void CheckAreaUnlockables()
    {
        foreach (AreaUnlockableAchievementEvent lAreaUnlockablesAchievement in mAreaUnlockables)
        {
            if (lAreaUnlockablesAchievement != null)
                lAreaUnlockablesAchievement.CheckIfAchieved();
        }
    }
	
	/// <summary>
	/// The chapter-storage flag is true only while the chapter test runs, so IsUsingChapterStorage
	/// reports true only inside it.
	/// </summary>
	public void CheckChapterAchievement()
	{
		if (mChapterAchievement != null)
		{
			//Set flag to use chapter storage
			SetChapterStorage(true);
			
			//Check if mChapter threshold reached
			mChapterAchievement.CheckIfAchieved();

			//Clear flag to use chapter storage
			SetChapterStorage(false);
		}
	}
	
	public void SetChapterStorage(bool bUseChapterStorage)
	{
		mUseChapterStorage = bUseChapterStorage;		
	}
	
	public bool IsUsingChapterStorage()
	{
		return mUseChapterStorage;	
	}
	
	/*
	 * Name			:	GetCurrentPickupAchievementCount
	 * Description	:   Retreive the count of pickup achievemnets matching the search string
	 * Parameters	:	
	 */
	public int GetCurrentPickupAchievementCount(string propName)
	{
		// Adds one per matching achieved pickup, whereas the target adds one per matching field.
		int lCount = 0;
		foreach(PickupAchievementEvent lPickupAchievment in mPickupAchievementEvents)
		{
			if (lPickupAchievment != null)
			{
				if (PickupPropertyCount(lPickupAchievment.PickupData, propName) > 0
				    && lPickupAchievment.CheckIfAchieved() )
					lCount++;
			}
		}

		return lCount;		
	}
	
	/*
	 * Name			:	GetCurrentInteractionAchievementCount
	 * Description	:   Retreive the count of interaction achievemnets matching the search string
	 * Parameters	:	
	 */
	public int GetCurrentInteractionAchievementCount(string propName)
	{
		int lCount = 0;
		foreach(InteractionAchievementEvent lInteractionAchievment
		        in mInteractionAssetAchievementEvents)
		{
			if (lInteractionAchievment != null)
			{
				// For interactions, CheckIfAchieved is true once AchieveCount reaches howMany.
				// Otherwise it falls back to AchievedTest.
				if (InteractionPropertyCount(lInteractionAchievment.InteractionAsset, propName) > 0
				    && lInteractionAchievment.CheckIfAchieved() )
					lCount++;
			}
		}

		return lCount;		
	}

	/// <summary>
	/// Clears everything in DataStorage, not only achievement data.
	/// </summary>
	public void ClearPersistentMemory()
	{
		DataStorage.Get().ClearAll();
	}

    public void ClearRecentCollectableList()
    {
        // Requires Initialise to have run, since that guarantees RecentlyAchieved is set.
        RecentlyAchieved.RecentCollectedList = new List<string>();
        SaveRecentlyAchievedFile();
    }

    public void ClearRecentlyAwardList()
    {
        RecentlyAchieved.RecentAwards = new List<string>();
        SaveRecentlyAchievedFile();
    }

	public void AddNewAward(string kids6to7AwardName)
	{
		if (RecentlyAchieved == null)
		{
			RecentlyAchieved = new RecentAchievements();
		}

		// Each grant appends and saves at once, so an award granted again appears again.
		RecentlyAchieved.RecentAwards.Add(kids6to7AwardName);
		SaveRecentlyAchievedFile();
	}
	
	/*
	 * Name			:	InteractionPropertyCount
	 * Description	:   Count of properties of the specified Interaction asset that match the
	 * 					xPropName
	 * Parameters	:	xInteraction - Interaction Asset being examined
	 * 					xPropName - Name of the Property to test
	 */
	public int InteractionPropertyCount(ActionAsset xInteraction, string propName)
	{
		// One point per classification field equal to propName, giving 0 to 4.
		int lCount = 0;
		if (xInteraction != null)
		{							
			if (xInteraction.classification1 == propName)
				lCount++;
			if (xInteraction.classification2 == propName)
				lCount++;
			if (xInteraction.classification3 == propName)
				lCount++;
			if (xInteraction.classification4 == propName)
				lCount++;
		}
		return lCount;		
	}
		
	/*
	 * Name			:	TerrainPropertyCount
	 * Description	:   Count of properties of the specified Terrain asset that match the
	 * 					xPropName
	 * Parameters	:	xTerrain - Terrain Asset being examined
	 * 					xPropName - Name of the Property to test
	 */
	public int TerrainPropertyCount(TerrainAsset xTerrain, string PropName)
	{
		// Same rule over three fields, giving 0 to 3.
		int lCount = 0;
		if (xTerrain != null)
		{							
			if (xTerrain.classification1 == PropName)
				lCount++;
			if (xTerrain.classification2 == PropName)
				lCount++;
			if (xTerrain.classification3 == PropName)
				lCount++;
		}
		return lCount;		
	}
		
	/*
	 * Name			:	RiverPropertyCount
	 * Description	:   Count of properties of the specified River asset that match the xPropName
	 * Parameters	:	xRiver - River Asset being examined
	 * 					xPropName - Name of the Property to test
	 */
	public int RiverPropertyCount(RiverMeshAsset xRiverMesh, string PropName)
	{
		// Same rule over two fields, giving 0 to 2.
		int lCount = 0;
		if (xRiverMesh != null)
		{							
			if (xRiverMesh.classification1 == PropName)
				lCount++;
			if (xRiverMesh.classification2 == PropName)
				lCount++;
		}
		return lCount;		
	}

	/// <summary>
	/// Only ChapterCount is zeroed. Lifetime AchieveCount totals carry over, except for terrains,
	/// where both are one value.
	/// </summary>
	public void ResetChapterAchievements()
	{
		foreach (InteractionAchievementEvent lInteractionAchievment
		         in mInteractionAssetAchievementEvents)
		{
			lInteractionAchievment.ChapterCount = 0;
		}
		
		foreach(PickupAchievementEvent lPickupAchievment in mPickupAchievementEvents)
		{
			lPickupAchievment.ChapterCount = 0;
		}
		
		foreach (AwardAchievementEvent lAwardAchievement in mAwardAchievementEvents)
		{
			lAwardAchievement.ChapterCount = 0;
		}
			
		foreach(TerrainAchievementEvent lTerrainAchievment in mTerrainAchievementEvents)
		{
			lTerrainAchievment.ChapterCount = 0;
		}

		foreach(RiverAchievementEvent lRiverAchievment in mRiverAchievementEvents)
		{
			lRiverAchievment.ChapterCount = 0;
		}
		
		foreach(DinosaurAchievementEvent lDinosaurtAchievment in mDinosaurAchievementEvents)
		{
			lDinosaurtAchievment.ChapterCount = 0;
		}
	}

    /// <summary>
    /// Loads the recent file.  Starts a fresh file if unable to load from disk
    /// </summary>
    private void LoadRecentAchievements()
    {
        // The file name must match the one in SaveRecentlyAchievedFile. A file that deserializes
        // to null is replaced by a fresh empty one written to disk.
        string lRecentAchivementPath = CalletorPath.Combine(Application.persistentDataPath, "LoadRecentAwards.xml");

        if (Serialization.FileExists(lRecentAchivementPath))
        {
            RecentlyAchieved = Serialization.FromFile<RecentAchievements>(lRecentAchivementPath);

            if (RecentlyAchieved == null)
            {
                CreateNewRecentlyAchievedFile();
            }
        }
        else
        {
            CreateNewRecentlyAchievedFile();
        }
    }

    private void CreateNewRecentlyAchievedFile()
    {
        RecentlyAchieved = new RecentAchievements();
        SaveRecentlyAchievedFile();
    }

    private void SaveRecentlyAchievedFile()
    {
        string lRecentAchivementPath = CalletorPath.Combine(Application.persistentDataPath,
                                                        "LoadRecentAwards.xml");

        Serialization.ToFile<RecentAchievements>(RecentlyAchieved, lRecentAchivementPath);
    }
	
	/*
	 * Name			:	GetPickupTargetCount
	 * Description	:   Determine how many pickup assets have properties that match the
	 * 					xPropName.
	 * Parameters	:	xPropName - the name of the property to test
	 */
	private int GetPickupTargetCount(string propName)
	{
		// Sums field matches over all pickups. For example, two pickups with classification1 equal
		// to the award name plus one whose era and period both match give 4.
		int lTargetCount = 0;
		foreach (KeyValuePair<string, DesignAssetPickup> pair in BRIMENIXInteractionManager.Get().designAssetPickups)
		{
			DesignAssetPickup lPickupData = pair.Value;
			if (lPickupData != null)
			{
				lTargetCount += PickupPropertyCount(lPickupData, propName);
			}
		}
		return lTargetCount;
	}
	
	/*
	 * Name			:	GetInteractionTargetCount
	 * Description	:   Determine how many Interaction assets have properties tha match the
	 * 					xPropName.
	 * Parameters	:	xPropName - the name of the property to test
	 */
	private int GetInteractionTargetCount(string propName)
	{
		int lTargetCount = 0;
		foreach (KeyValuePair<string, ActionAsset> pair in BRIMENIXInteractionManager.Get().actionAssets)
		{
			ActionAsset lInteractionData = pair.Value;
			if (lInteractionData != null)
			{
				lTargetCount += InteractionPropertyCount(lInteractionData, propName);
			}
		}
		return lTargetCount;
	}
	
	/*
	 * Name			:	PickupPropertyCount
	 * Description	:   Count the number of Pickup properties that match the xPropName
	 * Parameters	:	xPickup - Pickup asset to examine
	 * 					xPropName - property to test for match
	 */
	private int PickupPropertyCount(DesignAssetPickup xPickup, string propName)
	{
		// Compares era, period and four classifications, giving 0 to 6.
		int lCount = 0;
		if (xPickup != null)
		{
			if (xPickup.era == propName)
				lCount++;
			if (xPickup.period == propName)
				lCount++;
			if (xPickup.classification1 == propName)
				lCount++;
			if (xPickup.classification2 == propName)
				lCount++;
			if (xPickup.classification3 == propName)
				lCount++;
			if (xPickup.classification4 == propName)
				lCount++;
		}
		return lCount;				
	}

}
