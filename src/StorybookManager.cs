/*
 * Keeps one storybook folder per chapter under the persistent data path, indexed by
 * StorybookManagerData.xml, and presents the storybook both in the front end and in game through
 * one singleton. Start loads or creates the index and prunes broken folders. CreateStorybook must
 * run before snapshots: it starts a timestamp-named storybook, registers its folder for the
 * current chapter, prepares the render texture and directory, and sets the flag TakeScreenShot
 * checks. TakeScreenShot places StorybookCamera and starts ScreenshotEncode, which waits, filters
 * duplicates through DoSnapshotCulling and the instance counter, then hands off to the
 * StorybookCamera component. Opening and closing lock the dino, swap UI and load or reset pages.
 */
using UnityEngine;
using System;
using System.Collections;
using System.Collections.Generic;
using System.IO;

/// <summary>
/// Manages bringing the storybook presentation from one place, partially for organisational reasons, and partially for the fact it is used from both FrontEnd gui & ingame.
/// Maintaining an instance to this should be easy enough as we are only dealing with ingame or frontend at any one time.
/// </summary>
public class StorybookManager : CalletorBehaviour
{
    public Storybook CurrentStorybook;
    public List<GameObject> UIElementsToDisableList = new List<GameObject>();
    public Camera StorybookCamera;
    /// <summary>
    /// Folder that new snapshots go to; CreateStorybook sets it for a new book and
    /// DeserializeStoryBook repoints it at a loaded one.
    /// </summary>
    public string mCurrentStorybookPath = string.Empty; // where player's picture is stored

    /// <summary>
    /// TakeScreenShot scales this and PostLookAtOffset by a random factor between 1 and 2 and may
    /// mirror their x, so these are base values, not final distances.
    /// </summary>
    public Vector3 LookAtOffset = new Vector3(5f,-1.2f,-3f);
    public Vector3 PostLookAtOffset = new Vector3(2.5f,0.5f,0f);
    public float SingleTargetMin = 1.0f;
    public float SingleTargetMax = 1.5f;
    public float PictureMinDist = 2.0f;
    public float PictureMaxDist = 3.0f;
    public float PictureMaxHeightOffset = -0.2f;
    public float PictureMinHeightOffset = 1.0f;

    /// <summary>
    /// Set while a snapshot coroutine is pending so later requests are ignored; a narrative event
    /// or a culled shot clears it.
    /// </summary>
    public bool       TakingSnapShot;
    /// <summary>
    /// Non-narrative snapshots are ignored until a narrative event has been photographed.
    /// </summary>
    public bool       FirstPictureTaken;
    /// <summary>
    /// Seconds within which DoSnapshotCulling rejects a repeat of the same event and item pair.
    /// </summary>
    public float      mShotCoolDownTimer;
    private bool      mStorybookActive;
    private DinoBehavior mDino;
    private UILabel   mStorybookLabel;
    /// <summary>
    /// Records an open request made while no storybook prop existed, so OnFrontEndSceneLoaded can
    /// finish it.
    /// </summary>
    private bool      mMustOpenBook;
    /// <summary>
    /// When set, the next open loads the most recent folder's chapter and clears the flag.
    /// </summary>
    public  bool LoadChapter { get; set; }
    private StorybookManagerData mStorybookData;
    /// <summary>
    /// Counts per event and item pair, rebuilt by UpdateInstanceCounter; only created by
    /// CreateStorybook.
    /// </summary>
    private List<MetaDataCounter>    mInstanceCounter;
    /// <summary>
    /// Refreshed from StorybookRoot on each SetStorybookActive call; null means the book cannot be
    /// shown yet.
    /// </summary>
    private GameObject mStorybookProp;

    public TaleWriter TaleWriter = new TaleWriter();

    #region StorybookManagerData

    /// <summary>
    /// Links a chapter number to the name of the folder holding that chapter's storybook.
    /// </summary>
    public class FolderInfo
    {
        public int Chapter;
        public string Name;

        public FolderInfo(){}
        public FolderInfo(int chapter, string name)
        {
            this.Chapter = chapter;
            Name = name;
        }
    }

    public class StorybookManagerData
    {
        public int CurrentChapter;
        public List<FolderInfo> Folders = new List<FolderInfo>();

        public StorybookManagerData() {}

        /// <summary>
        /// Keeps at most one folder per chapter: a match is deleted from disk and dropped before
        /// the new entry is appended. For example, with {0:"A", 1:"B"}, AddFolder(1, "C") deletes
        /// Storybooks/B and leaves {0:"A", 1:"C"}. The break means only the first match is removed.
        /// </summary>
        public void AddFolder(int chapter, string name)
        {
            // see if we already have folder for this chapter. If so, we need to delete that folder
            for (int i = 0; i < Folders.Count; i++)
            {
                if (Folders[i].Chapter == chapter)
                {
                    string storybookFolderFolder = StorybookManager.GetStorybooksFolderName();
                    string path = System.IO.Path.Combine(storybookFolderFolder, Folders[i].Name);
                    DeleteStorybook(path);
                    Folders.RemoveAt(i);
                    break;
                }
            }

            FolderInfo folderInfo = new FolderInfo(chapter, name);
            Folders.Add(folderInfo);
        }
    }

    #endregion

    #region Interface

    public StorybookManager()
    {
    }

    private static StorybookManager sStorybookManager = null;
    public static StorybookManager Get { get { return sStorybookManager; } }

    /// <summary>
    /// Reads and writes go to mStorybookData, so this is usable only after Start has loaded it.
    /// </summary>
    public int CurrentChapter
    {
        get
        {
            return mStorybookData.CurrentChapter;
        }
        set
        {
            // Wraps the chapter into range: with 3 chapters, setting 4 stores 1. A negative value
            // stays negative, since C# % keeps the sign, and a chapter count of zero makes the
            // modulo throw.
            mStorybookData.CurrentChapter = value % BRIMENIXInteractionManager.Get().chapters.Count;
        }
    }

    /// <summary>
    /// Each value indexes mResolutionArray; eNumRes is past the last real entry and is not a valid
    /// index there.
    /// </summary>
    private enum eSnapShotResolution
    {
        eDVD,   // 480x480
        eSVGA,  // 640x640
        eXGA,   // 768x768
        e1024,  // 1024x768
        eNumRes,
    };

    /// <summary>
    /// Defaults to 1024x768, which CreateStorybook clamps to the screen; an 800x600 screen gets an
    /// 800x600 texture.
    /// </summary>
    private eSnapShotResolution mCurrentResolution = eSnapShotResolution.e1024;
    private eSnapShotResolution mLastResolution = eSnapShotResolution.eNumRes;

    private Vector2[] mResolutionArray =
    {
        new Vector2(480,480),
        new Vector2(640,640),
        new Vector2(768,768),
        new Vector2(1024,768),
    };

    public StorybookManagerData Storybooks { get { return mStorybookData; } }

    #endregion

    #region Unity

    /// <summary>
    /// The first instance claims the static slot, and a later one destroys only its own component.
    /// Get then keeps returning the first.
    /// </summary>
    protected override void Awake()
    {
        base.Awake();
        
        // singleton enforce
        if(sStorybookManager != null && sStorybookManager != this)
        {
            DebugUtils.LogWarning("StoryBookManager - we were instantiating a second copy of StorybookManager, so destroying this instance");
            DestroyImmediate(this, true);
        }
        else
        {
            sStorybookManager = this;
        }
    }

    /// <summary>
    /// Creates the storybooks directory before reading the index so a first run gets an empty
    /// index. CleanStorybooks must follow the load, because it walks mStorybookData and saves it
    /// back.
    /// </summary>
    private void Start()
    {
        string storybookFolder = GetStorybooksFolderName();
        if( !Directory.Exists(storybookFolder) )
            Directory.CreateDirectory(storybookFolder);

        string dataPath = System.IO.Path.Combine(storybookFolder, "StorybookManagerData.xml");
        if (!File.Exists(dataPath))
            mStorybookData = new StorybookManagerData();
        else
            mStorybookData = Serialization.FromFile<StorybookManagerData>(dataPath);

        CleanStorybooks();
    }

    /// <summary>
    /// Finishes an open request that ActivateStoryBook deferred because the prop was missing.
    /// </summary>
    public void OnFrontEndSceneLoaded()
    {
        if(mMustOpenBook)
        {
            DebugUtils.LogMessage("OnFronEndSceneLoaded: mMustOpenBook was TRUE, so opening book!");
            OpenStoryBook();
        }
    }

    /// <summary>
    /// Order matters. The folder entry for the current chapter is added and saved first, which
    /// deletes any older book for that chapter. The render texture is created once and reused, and
    /// the camera object is left inactive. If the directory cannot be made, the path stays empty,
    /// yet the metadata save and the initialised flag still follow.
    /// </summary>
    public void CreateStorybook(int index, PlayerManager.DinosaurType dinosaurType)
    {
        mInstanceCounter = new List<MetaDataCounter>();

        // make a new one
        CurrentStorybook = new Storybook(GenerateStorybookName(), dinosaurType);

        // add the folder to the manager
        mStorybookData.AddFolder(this.CurrentChapter, this.CurrentStorybook.Name);
        SaveStorybookData();

        if(this.StorybookCamera.targetTexture == null)
        {
            this.StorybookCamera.targetTexture = new RenderTexture(
                (int)Mathf.Min(Screen.width, mResolutionArray[(int)mCurrentResolution].x),
                (int)Mathf.Min(Screen.height, mResolutionArray[(int)mCurrentResolution].y),
                (int)24);
            this.StorybookCamera.targetTexture.name = "StorybookCameraRenderTexture";
        }

        this.StorybookCamera.gameObject.SetActive(false);

        if (!CreateDirectory(out mCurrentStorybookPath))
        {
            DebugUtils.LogError("Storybook Path invalid");
        }
        else
        {
            DebugUtils.Log("Storybook Path = " + mCurrentStorybookPath);
        }

        // persist the storybook meta-data now so it gets created
        CurrentStorybook.Save(mCurrentStorybookPath);
        mInitialised = true;
    }

    bool mInitialised = false;

    /// <summary>
    /// True once any chapter folder is recorded, including ones that survived CleanStorybooks at
    /// startup.
    /// </summary>
    public bool IsAvailable()
    {
        return this.mStorybookData.Folders.Count > 0;
    }

    /// <summary>
    /// Gating runs in order: nothing before CreateStorybook, and narrative events always pass and
    /// reset the pending flag. Other shots need a prior narrative picture and no pending shot.
    /// Without a cutscene or a current-view request, the camera is placed around the player. With
    /// PicDist 1.5 and zero yaw, LookAtOff is (7.5,-1.8,-4.5), so the camera sits at player minus
    /// that, looks at the player, then moves by (3.75,0.75,0), leaving the player off-centre. A
    /// coin flip mirrors both x offsets.
    /// </summary>
    public void TakeScreenShot(string xPicCaption, float fDelay, List<Transform> Targets, StorybookEntryMetaData xData, bool useDepthOfField = true, bool useCurrentView = false)
    {
        if (!mInitialised)
        {
            return;
        }

        if (xData.StorybookItem == eInteractionType.eNarrativeEvent)
        {
            TakingSnapShot = false;
            FirstPictureTaken = true;
        }
        else if (!FirstPictureTaken)
        {
            return;
        }

        if (TakingSnapShot)
            return;

        xData.Name   = PlayerManager.Get().PlayerBehavior.DinoName;
        xData.Gender = PlayerManager.Get().PlayerBehavior.DinoGender;

        // A playing cutscene takes precedence over useCurrentView when it has a CutsceneItem. If
        // it lacks one and useCurrentView is false, the camera keeps its previous pose.
        CutsceneHandler xChilde = CutsceneManager.Get.GetCurrentlyPlayingCutscene();

        // Check if the snapshot is part of cutscene then use predefined camera angles.
        if (xChilde == null && !useCurrentView)
        {
            Vector3 PlayerPos = PlayerManager.Player.transform.position;
            float PicDist = UnityEngine.Random.Range(1f, 2f);

            Vector3 LookAtOff = PicDist * LookAtOffset;
            Vector3 PostLookAtOff = PicDist * PostLookAtOffset;

            // Randomize left and right off set
            if (UnityEngine.Random.Range(0, 2) == 0)
            {
                LookAtOff.x = -LookAtOff.x;
                PostLookAtOff.x = -PostLookAtOff.x;
            }

            // Get Dino rotation offset
            float fOffSetAngle = PlayerManager.Player.transform.GetChild(0).transform.eulerAngles.y;
            Quaternion OffSetRot = Quaternion.Euler(0f, fOffSetAngle, 0f);

            // Camera not offseted with dino rotation as we don't want to block shots using world boundries.
            StorybookCamera.transform.position = PlayerPos - (OffSetRot * LookAtOff);
            StorybookCamera.transform.LookAt(PlayerPos);

            // Dino offset rotation add to camera position.
            StorybookCamera.transform.position += OffSetRot * PostLookAtOff;
        }
        else if (xChilde != null && xChilde.CutsceneItem != null)
        {
            StorybookCamera.transform.position = xChilde.CutsceneItem.transform.position;
            StorybookCamera.transform.rotation = xChilde.CutsceneItem.transform.rotation;
        }
        else if (useCurrentView)
        {
            StorybookCamera.transform.position = Camera.main.transform.position;
            StorybookCamera.transform.rotation = Camera.main.transform.rotation;
        }

        // Set before the coroutine starts so calls made during its delay are dropped.
        TakingSnapShot = true;
        StartCoroutine(ScreenshotEncode(xPicCaption, fDelay, xData, useDepthOfField));
    }

    public void CloseStoryBook()
    {
        SetStorybookActive(false);
    }

    public void OpenStoryBook()
    {
        SetStorybookActive(true);
    }

    /// <summary>
    /// Looks up the prop on every call because it may exist in one scene and not another.
    /// </summary>
    public void SetStorybookActive(bool bActive)
    {
        DebugUtils.LogMessage("SetStorybookActive: " + bActive);

        mStorybookProp = StorybookRoot.Get != null ? StorybookRoot.Get.gameObject : null;

        if (bActive)
        {
            ActivateStoryBook();
        }
        else
        {
            DeActivateStoryBook();
        }
    }

    public bool GetStorybookMode()
    {
        return mStorybookActive;
    }

    /// <summary>
    /// Rebuilds a displayable book from the folder named after xStorybook, re-reading Storybook.xml
    /// rather than using xStorybook's own entries. Images are matched by list position, so the
    /// third entry maps to "2.jpg". Returns null for a null argument or a file with no entry list.
    /// It also redirects future snapshots into this folder.
    /// </summary>
    public IllustratedStorybook DeserializeStoryBook(Storybook xStorybook)
    {
        if (xStorybook == null)
        {
            return null;
        }

        string name = xStorybook.Name;
        string path = GetStorybookFolder(name);

        mCurrentStorybookPath = path;   //Save the current path so we can store our screenshot.

        IllustratedStorybook iStorybook = null;

        string xmlDataPath = System.IO.Path.Combine(path, "Storybook.xml");
        Storybook storybook = Serialization.FromFile<Storybook>(xmlDataPath);
        List<BaseStorybookEntry> baseEntryList = storybook.StorybookEntryList;
        if (baseEntryList != null)
        {
            IllustratedStorybook iTobeStorybook = new IllustratedStorybook(name);
            iTobeStorybook.SawTutorial = storybook.SawTutorial;
            iTobeStorybook.DinosaurType = storybook.DinosaurType;
            iTobeStorybook.IllustratedStorybookEntryList = new List<StorybookEntry>();

            if (iTobeStorybook != null)
            {
                int index = 0;
                foreach (BaseStorybookEntry baseEntry in baseEntryList)
                {
                    string imagePath = System.IO.Path.Combine(path, index + ".jpg");
                    iTobeStorybook.AddEntry(new StorybookEntry(imagePath, baseEntry.SnapWidth, baseEntry.SnapHeight, baseEntry.Caption, baseEntry.Metadata));
                    index++;
                }

                iStorybook = iTobeStorybook;
            }
        }

        return iStorybook;
    }

    /// <summary>
    /// Iterates through the page metadata, counting the instances of each event / item combination.
    /// </summary>
    public void UpdateInstanceCounter()
    {
        // Requires mInstanceCounter from CreateStorybook. Entries [(E1,I1), (E1,I1), (E2,I1)] give
        // (E1,I1):2 and (E2,I1):1. Each key is a fresh metadata holding only the event and item,
        // and null entries are skipped. The label shows the full list count, nulls included.
        mInstanceCounter.Clear();
        
        foreach (BaseStorybookEntry SEntry in this.CurrentStorybook.StorybookEntryList)
        {
            if (SEntry == null)
            {
                continue;
            }

            bool bFound = false;
            for (int i = 0; i < mInstanceCounter.Count; i++)
            {
                StorybookEntryMetaData counterData = mInstanceCounter[i].Key;

                if (counterData.StorybookEvent == SEntry.Metadata.StorybookEvent && counterData.StorybookItem == SEntry.Metadata.StorybookItem)
                {
                    mInstanceCounter[i].Value++;
                    bFound = true;
                }
            }

            if (!bFound)
            {
                StorybookEntryMetaData metaData = new StorybookEntryMetaData(SEntry.Metadata.StorybookEvent, SEntry.Metadata.StorybookItem);
                MetaDataCounter counter = new MetaDataCounter();

                counter.Key = metaData;
                counter.Value = 1;
                mInstanceCounter.Add(counter);
            }
        }

        if (mStorybookLabel != null)
        {
            mStorybookLabel.text = CurrentStorybook.StorybookEntryList.Count.ToString();
        }
    }

    #endregion

    #region StaticFolderNames

    public static string GetStorybookFolder(string name)
    {
        string storybooksFolder = GetStorybooksFolderName();
        string path = System.IO.Path.Combine(storybooksFolder, name);
        return path;
    }

    /// <summary>
    /// Resolves to persistentDataPath/PlayerData/Storybooks; the index XML sits here beside the
    /// per-book folders.
    /// </summary>
    public static string GetStorybooksFolderName()
    {
        string path = System.IO.Path.Combine(Application.persistentDataPath, "PlayerData");
        path = System.IO.Path.Combine(path, "Storybooks");
        return path;
    }

	/// <summary>
	/// Removes every book folder, then resets the chapter and the folder list only in memory; the
	/// index file is not a folder, so it stays on disk until SaveStorybookData is called again.
	/// </summary>
	public void DeleteAllStorybooks()
	{
		string path = GetStorybooksFolderName();
		if( Directory.Exists(path) )
		{
			string[] files = Directory.GetDirectories(path);
			for (int i = 0; i < files.Length; i++)
			{
				DeleteStorybook( files[i] );				
			}
		}

        CurrentChapter = 0;
        mStorybookData.Folders.Clear();
	}

    public void SaveStorybookData()
    {
        string dataPath = System.IO.Path.Combine(GetStorybooksFolderName(), "StorybookManagerData.xml");
        Serialization.ToFile<StorybookManagerData>(mStorybookData, dataPath);
    }

    #endregion

    #region StaticStorybookBuilders

    /// <summary>
    /// Deletes only the files directly in the folder before removing it, so the folder must hold no
    /// subfolders for Directory.Delete to succeed.
    /// </summary>
    static void DeleteStorybook(string path)
    {
        string [] files = Directory.GetFiles(path);

        for (int i = 0; i < files.Length; i++)
        {
            File.Delete(files[i]);
        }

        Directory.Delete(path);
    }

    /// <summary>
    /// Walks backwards so RemoveAt does not shift entries not yet visited. An entry whose folder is
    /// gone is only dropped from the list. A folder missing 0.jpg or 1.jpg is deleted, so a book
    /// with fewer than two pictures is discarded at startup. The pruned index is saved at the end.
    /// </summary>
    void CleanStorybooks()
    {
        // Make sure all folders are valid. If not (possibly due to save crash), remove it and remove it's directory.
        string storybookFolderFolder = GetStorybooksFolderName();
        for (int i = mStorybookData.Folders.Count - 1; i >= 0; i--)
        {
            FolderInfo folderInfo = mStorybookData.Folders[i];
            string folderPath = System.IO.Path.Combine(storybookFolderFolder, folderInfo.Name);

            if (!Directory.Exists(folderPath))
            {
                // make sure this folder exists, if not remove it from the list
                mStorybookData.Folders.RemoveAt(i);
            }
            else
            {
                // make sure both jpg's exist for this folder, if not delete the folder
                string image0Path = System.IO.Path.Combine(folderPath, "0.jpg");
                string image1Path = System.IO.Path.Combine(folderPath, "1.jpg");

                if (!File.Exists(image0Path) || !File.Exists(image1Path))
                {
                    DeleteStorybook(folderPath);
                    mStorybookData.Folders.RemoveAt(i);
                }
            }
        }

        SaveStorybookData();
    }

    #endregion

    /// <summary>
    /// Waits the requested delay, then for the end of the frame so the shot is taken after that
    /// frame is rendered. Only a culled shot clears TakingSnapShot here.
    /// </summary>
    IEnumerator ScreenshotEncode(string xCaption, float fDelay, StorybookEntryMetaData xData, bool useDepthOfField)
    {
        yield return new WaitForSeconds(fDelay);
        yield return new WaitForEndOfFrame();

        bool bTakeShot = true;
        DoSnapshotCulling(xData, ref bTakeShot);

        if (bTakeShot)
        {
            //Get the script to use the render textures.
            var cam = this.StorybookCamera.GetComponent<StorybookCamera>();
            if (cam != null)
                cam.TakeSnap(xCaption, xData, mCurrentStorybookPath, useDepthOfField);
        }
        else
        {
            TakingSnapShot = false;
        }
    }

    #region StorybookActivationFunctions

    /// <summary>
    /// When the prop is missing the request is parked in mMustOpenBook and nothing else changes.
    /// Otherwise it locks the player's dino, hides the listed UI and shows the prop. It then loads
    /// either the last folder's index, which is -1 when the list is empty, or the default book.
    /// </summary>
    private void ActivateStoryBook()
    {
        DebugUtils.LogMessage("ActivateStoryBook:");

        if (mStorybookProp == null)
        {
            DebugUtils.LogMessage("mStorybookProp is null, so setting mMustOpenBook to TRUE and we'll do it shortly!");
            mMustOpenBook = true;
            return;
        }

        mMustOpenBook = false;

        mStorybookActive = true;

        DebugUtils.LogMessage("1:");        

        DebugUtils.LogMessage("2:");        

        // lock dino
        if (PlayerManager.Get())
        {
            DebugUtils.LogMessage("3:");
            mDino = PlayerManager.Get().PlayerBehavior;
            mDino.SetBehaviorMove(false);
        }

        DebugUtils.LogMessage("4:");
        
        // hide ui
        foreach (GameObject button in UIElementsToDisableList)
        {
            DebugUtils.LogMessage("5:");
            if (button == null)
            {
                DebugUtils.LogMessage("null:");
            }
            else
            {
                DebugUtils.LogMessage("not null: " + button.name);
            	button.SetActive(false);	
            }
        }

        DebugUtils.LogMessage("6:");

        mStorybookProp.SetActive(true);

        DebugUtils.LogMessage("7:");
        
        // load pages        
        if(LoadChapter)
        {
            LoadChapter = false;

            StorybookPages.Get().LoadStorybook( this.Storybooks.Folders.Count - 1);
        }
        else
        {
            StorybookPages.Get().LoadStorybook( true );
        }

        DebugUtils.LogMessage("8:");
        
        DebugUtils.LogMessage("~ActivateStoryBook");
    }

    /// <summary>
    /// Narrative events are never culled. Other shots are rejected when a stored entry has the same
    /// event and item with ImageTime newer than the cooldown. With a 10-second cooldown, an entry
    /// at 95 s blocks a shot at 100 s. Any pair the counter already holds is also rejected, so each
    /// pair is kept at most once once counted.
    /// </summary>
    private void DoSnapshotCulling(StorybookEntryMetaData xData, ref bool bTakeShot)
    {
        if (xData.StorybookItem != eInteractionType.eNarrativeEvent)
        {
            foreach (BaseStorybookEntry SEntry in CurrentStorybook.StorybookEntryList)
            {
                if (SEntry == null)
                {
                    continue;
                }

                DebugUtils.LogMessage(MessageFilter.Aubrey, "Previous shot = " + SEntry.Metadata.StorybookEvent.ToString() + SEntry.Metadata.StorybookItem.ToString());
                DebugUtils.LogMessage(MessageFilter.Aubrey, "This shot = " + xData.StorybookEvent.ToString() + xData.StorybookItem.ToString());

                if (SEntry.Metadata.StorybookEvent == xData.StorybookEvent && SEntry.Metadata.StorybookItem == xData.StorybookItem && Time.time - SEntry.Metadata.ImageTime < mShotCoolDownTimer)
                {
                    bTakeShot = false;
                }
            }

            if (bTakeShot)
            {
                // get number of times we've photographed this tyoe of event / item
                int nInstances = GetNumberOfInstances(xData.StorybookEvent, xData.StorybookItem);

                // if we already have one, we should skip this one
                if (nInstances > 0)
                {
                    bTakeShot = false;
                }
            }
        }
    }

    /// <summary>
    /// Movement and UI are restored only if an earlier activation recorded mDino; the pages under
    /// the prop are reset in either case.
    /// </summary>
    private void DeActivateStoryBook()
    {
        DebugUtils.LogMessage("DeActivateStoryBook:");

        mStorybookActive = false;

        DebugUtils.LogMessage("1:");        

        DebugUtils.LogMessage("2:");        

        // reset dino
        if (mDino != null)
        {
            DebugUtils.LogMessage("3:");
            mDino.SetBehaviorMove(true);

            // show ui
            foreach (GameObject button in UIElementsToDisableList)
            {
                if (button == null)
                {
                    DebugUtils.LogMessage("null.");
                }
                else
                {
                DebugUtils.LogMessage("not null: " + button.name);
                button.SetActive(true);
                }
            }
        }

        DebugUtils.LogMessage("4:");
        
        // disable pages

        mStorybookProp.GetComponentInChildren<StorybookPages>().Reset();

        DebugUtils.LogMessage("5:");

        DebugUtils.LogMessage("~DeActivateStoryBook");

    }

    #endregion
    
    /// <summary>
    /// A folder that already exists, meaning the same second-resolution name, is emptied and the
    /// book's entries cleared so it starts fresh. The out path is filled only when the method
    /// returns true.
    /// </summary>
    bool CreateDirectory(out string currentStorybookPath)
    {
        currentStorybookPath = string.Empty;

        // storybooks for new game overwrite old ones for that profile. clean up the folder if applicable
        Storybook storybook = this.CurrentStorybook;
        string pathName = GetStorybookFolder(storybook.Name);
        if (Directory.Exists(pathName))
        {
            string[] files = Directory.GetFiles(pathName);
            for (int i = 0; i < files.Length; i++)
            {
                File.Delete(files[i]);
            }

            CurrentStorybook.StorybookEntryList.Clear();
        }
        else
        {
            DirectoryInfo directoryInfo = Directory.CreateDirectory(pathName);
            if (directoryInfo != null && !directoryInfo.Exists)
            {
                //something crucial is wrong here
                DebugUtils.LogMessage(MessageFilter.Aubrey, "Failed to make path for storybook");
                return false;
            }
        }

        currentStorybookPath = pathName;
        return true;
    }

    /// <summary>
    /// Returns the first matching count, or 0 when the pair has not been counted.
    /// </summary>
    private int GetNumberOfInstances(eStorybookEvent eEvent, eInteractionType eItem)
    {
        foreach (MetaDataCounter mdc in mInstanceCounter)
        {
            if (mdc.Key.StorybookEvent == eEvent && mdc.Key.StorybookItem == eItem)
            {
                return mdc.Value;
            }
        }

        return 0;
    }
    
    /// <summary>
    /// Local time formatted as 14 digits from year down to second, so names sort by creation time
    /// and two books made within one second share a folder.
    /// </summary>
    string GenerateStorybookName()
    {
        DateTime dt = DateTime.Now;
    
        string result = 
            dt.ToString("yyyyMMddHHmmss");

        return result;
    }
}
