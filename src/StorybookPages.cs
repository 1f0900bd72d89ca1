/*
 * Drives the 3D storybook in two modes: a chapter-selection book built from the storybook folders,
 * and a story book built from a deserialized storybook. Both modes page through the same cover and
 * page-turn animations. IncrementPage and DecrementPage put snapshot textures on the two page
 * materials and play a clip. They then use Invoke to schedule captions, chapter lists, arrows and
 * texture release at fractions of that clip's length. LoadStorybook sets up either mode, and
 * ReleaseStorybook saves tumbler indices and frees textures. Reset closes the cover, and Update
 * finishes quitting once the cover animation stops.
 */
using UnityEngine;

using System.Xml.Serialization;
using System.IO;
using System.Collections.Generic;

public class StorybookPages : CalletorBehaviour
{
	/// <summary>
	/// Page 0 is the closed cover; at page n of a book the later page material shows entry n - 1.
	/// </summary>
	private const int TOP_PAGE = 0;
	private const int BOTTOM_PAGE = 1;

	/// <summary>
	/// Used as the clip speed for cover and page turns, and negated to play them backwards.
	/// </summary>
	private const float PAGE_TURNING_SPEED = 3.0f;

	/// <summary>
	/// Number of storybook folders listed on each chapter-selection page; LoadStorybook rounds the
	/// page count up from it.
	/// </summary>
	public const int CHAPTERS_PER_PAGE = 6;

	/// <summary>
	/// Set by the first instance to wake; later instances leave it unchanged.
	/// </summary>
	private static StorybookPages sStorybookPages;
	public GameObject LeftArrow;
	public GameObject RightArrow;
	public GameObject TheEnd;
	public GameObject Tutorial;
	public GameObject StorybookCutsceneCam;

	public GameObject Cover;

	public int mCurrentPage;

	public Texture2D BlankPageTexture;
	
	/// <summary>
	/// Per-story tumbler data, loaded from and saved to TumblerIndicies.xml in the current
	/// storybook path, and reset to empty in chapter mode.
	/// </summary>
	public List<List<List<int> > > mTumblerIndices;

	/// <summary>
	/// Gates Update; Initialise sets it only when an InputManager exists, and OnDisable clears it.
	/// </summary>
	private bool mRegistered = false;
	private IllustratedStorybook mThisStory;

	private GameObject mStorybookProp;

	/// <summary>
	/// Filled in Awake: index 0 takes the earlier entry's snapshot and index 1 the later one.
	/// </summary>
	List<Material> mPageMaterials = new List<Material>();

	/// <summary>
	/// Mirrors whether the cover animation is playing; Update flips it when the two differ.
	/// </summary>
	bool mAnimating = false;

	/// <summary>
	/// 1 after IncrementPage, -1 after DecrementPage, 0 after Initialise or ReleaseStorybook;
	/// OnDecrementDone passes it to SetUpPage.
	/// </summary>
	int mDirection = 0;

	bool mQuitting = false;

	/// <summary>
	/// True for the chapter-selection book, false while a story is loaded.
	/// </summary>
	bool mChapterSelection;

	/// <summary>
	/// Entry whose captions ShowCaptions initialises when its delayed Invoke fires.
	/// </summary>
	BaseStorybookEntry mCurrentEntry;

	Renderer mPage0;
	Renderer mPage1;
	
	Renderer mPage0Corners;
	Renderer mPage1Corners;

	public static StorybookPages Get()
	{
		return sStorybookPages;
	}

	public bool ChapterSelectionMode
	{
		get { return mChapterSelection; }
	}

	public bool IsQuitting
	{
		get { return mQuitting; }
	}

	protected override void Awake()
	{
		if (sStorybookPages == null)
		{
			sStorybookPages = this;
		}

		// Each lookup needs the named scene objects; if Find returns null, the next transform
		// access throws. Material slot 1 of each corners mesh carries the page snapshot.
		mStorybookProp = GameObject.Find("StorybookProp");

		GameObject page = GameObject.Find("StorybookPages0");
		GameObject corners = page.transform.FindChild("pCube2Corners").gameObject;
		mPage0Corners = corners.renderer;
		mPageMaterials.Add(corners.renderer.materials[1]);
		
		corners = page.transform.FindChild("pCube2").gameObject;
		mPage0 = corners.renderer;

		page = GameObject.Find("StorybookPages1");
		corners = page.transform.FindChild("pCube1Corners").gameObject;
		mPage1Corners = corners.renderer;
		mPageMaterials.Add(corners.renderer.materials[1]);

		corners = page.transform.FindChild("pCube1").gameObject;
		mPage1 = corners.renderer;
	}

	/// <summary>
	/// Resets paging state and turns on the storybook camera; called on enable and by the
	/// chapter-mode LoadStorybook.
	/// </summary>
	void Initialise()
	{
		mCurrentPage = TOP_PAGE;
		mDirection = 0;

		mAnimating = false;
	
		StorybookCutsceneCam.SetActive(true);
	
		if (InputManager.Get() != null && !mRegistered)
		{
			mRegistered = true;
		}
	}

	void Update()
	{
		if (!mRegistered) return;
		
		// Acts only when mAnimating and the cover's playing state disagree.
		if(mAnimating != Cover.animation.isPlaying)
		{
			// While the cover plays with the book open, the toggle is held back until the clip's
			// normalized time is at or below 0.5.
			if (Cover.animation.isPlaying && mCurrentPage > 0)
			{
				if (Cover.animation["cover_turn"].normalizedTime > 0.5f)
				{
					return;
				}
			}
			// Reaching here with mAnimating true means the cover has stopped; if Reset asked to
			// quit, the book is hidden and the title screen shown.
			if(mAnimating && mQuitting)
			{
				mQuitting = false;
				mStorybookProp.SetActive(false);
				StorybookCutsceneCam.SetActive(false);
				MenuManager.Get.ShowMenuByType(MenuManager.MenuType.TitleScreen);				
			}

			mAnimating = !mAnimating;
		}
	}

	void OnEnable()
	{
		Initialise();
	}

	void OnDisable()
	{
		if (mRegistered)
		{
			mRegistered = false;
		}
		ReleaseStorybook();
	}

	/// <summary>
	/// Advances one page and takes one of three paths: open the cover at page 1, return to chapter
	/// selection past the last page, or turn an inner page.
	/// </summary>
	public void IncrementPage()
	{
		bool bValidPage = true;

		mCurrentPage++;

		if(bValidPage)
		{
			HideArrows();

			// Cancelling pending callbacks stops a quick second turn from showing captions or
			// chapters for the page just left.
			CancelInvoke("FillChapters");
			CancelInvoke("ShowCaptions");
			ChapterSelection.Get.Show(false);
			HideCaptions();

			// The cover clip starts at half its length, so the delay of a sixth of the length is
			// the time the half clip takes at speed 3. For example, a 3-second clip gives 0.5 s,
			// with captions or chapters invoked at 0.1 s.
			if(mCurrentPage == 1)
			{
				mPageMaterials[0].mainTexture = mThisStory.IllustratedStorybookEntryList[0].SnapShot;

				Cover.animation["cover_turn"].speed = StorybookPages.PAGE_TURNING_SPEED;
				Cover.animation["cover_turn"].time = Cover.animation["cover_turn"].length / 2.0f;
				Cover.animation.Play("cover_turn");

				float animDelay = Cover.animation["cover_turn"].length / 6.0f;

				MasterAudio.PlaySound("UI_PageTurn");

				if(!mChapterSelection)
				{
					mCurrentEntry = mThisStory.IllustratedStorybookEntryList[0];
					Invoke("ShowCaptions", 0.2f * animDelay );
				}
				else
				{
					Invoke("FillChapters", 0.2f * animDelay );
				}

				Invoke("OnIncrementDone", animDelay);
			}
			else if(mCurrentPage > mThisStory.GetNumPages())
			{
				ReleaseStorybook();
				LoadStorybook(false);
			}
			else
			{
				// Story pages use the corner meshes and chapter pages the plain ones.
				ShowCorners( !mChapterSelection );

				// At page n the earlier material shows entry n - 2 and the later one entry n - 1;
				// for example, page 3 shows entries 1 and 2.
				if (!mChapterSelection)
				{
					mPageMaterials[0].mainTexture = mThisStory.IllustratedStorybookEntryList[mCurrentPage - 2].SnapShot;
				}
				mPageMaterials[1].mainTexture = mThisStory.IllustratedStorybookEntryList[mCurrentPage-1].SnapShot;

				animation["TurnPage 2"].speed = StorybookPages.PAGE_TURNING_SPEED;
				animation["TurnPage 2"].time = 0.0f;
				animation.Play("TurnPage 2");

				// A third of the clip length is the time the whole clip takes at speed 3.
				float animDelay = animation["TurnPage 2"].length / 3.0f;

				if(!mChapterSelection)
				{
					mCurrentEntry = mThisStory.IllustratedStorybookEntryList[mCurrentPage-1];
					Invoke("ShowCaptions", 0.3f * animDelay );
				}
				else
				{
					Invoke("FillChapters", 0.3f * animDelay );
				}

				UpdateTheEnd(animDelay);

				Invoke("OnIncrementDone", animDelay );

				MasterAudio.PlaySound("UI_PageTurn");
			}
		}

		mDirection = 1;

		DebugUtils.Log("NumPages " + mThisStory.GetNumPages());
		DebugUtils.Log("Current Page " + mCurrentPage);
	}

	/// <summary>
	/// Steps back one page; below page 0 it clamps to 0 and only hides chapter selection.
	/// </summary>
	public void DecrementPage()
	{
		bool bValidPage = true;

		mCurrentPage--;

		if (mCurrentPage < 0)
		{
			bValidPage = false;
			mCurrentPage = 0;
			ChapterSelection.Get.Show( false );
		}

		if(bValidPage)
		{
			HideArrows();

			CancelInvoke("FillChapters");
			CancelInvoke("ShowCaptions");
			
			// Back at the cover, a story returns to chapter selection on page 1, while chapter
			// mode plays the cover clip backwards from its end.
			if (mCurrentPage == 0)
			{
				if (!mChapterSelection)
				{
					ReleaseStorybook();
					LoadStorybook(false);
				}
				else
				{
					mPageMaterials[0].mainTexture = mThisStory.IllustratedStorybookEntryList[0].SnapShot;
					Cover.animation["cover_turn"].speed = -StorybookPages.PAGE_TURNING_SPEED;
					Cover.animation["cover_turn"].time = Cover.animation["cover_turn"].length;
					Cover.animation.Play("cover_turn");

					float animDelay = Cover.animation["cover_turn"].length / 6.0f;

					Invoke("HideChapters", 0.7f * animDelay );
					Invoke("HideCaptions", 0.7f * animDelay );

					Invoke("OnDecrementDone", animDelay);

					MasterAudio.PlaySound("UI_PageTurn");
				}
			}
			else
			{
				// The earlier material takes entry n - 1 for the new page n, and the clip runs
				// backwards from its end.
				mPageMaterials[0].mainTexture = mThisStory.IllustratedStorybookEntryList[mCurrentPage-1].SnapShot;
								
				animation["TurnPage 2"].speed = -StorybookPages.PAGE_TURNING_SPEED;
				animation["TurnPage 2"].time = animation["TurnPage 2"].length;
				animation.Play("TurnPage 2");

				float animDelay = animation["TurnPage 1"].length / 3.0f;

				// The old page's UI is hidden at 70% of the delay, and the new page's captions or
				// chapters are shown at 80%.
				Invoke("HideChapters", 0.7f * animDelay );
				Invoke("HideCaptions", 0.7f * animDelay );

				if(!mChapterSelection)
				{
					mCurrentEntry = mThisStory.IllustratedStorybookEntryList[mCurrentPage-1];
					Invoke("ShowCaptions", 0.8f * animDelay );
				}
				else
				{
					Invoke("FillChapters", 0.8f * animDelay );
				}

				UpdateTheEnd(animDelay);

				Invoke("OnDecrementDone", animDelay );

				MasterAudio.PlaySound("UI_PageTurn");
			}
		}

		mDirection = -1;

		DebugUtils.Log("NumPages " + mThisStory.GetNumPages());
		DebugUtils.Log("Current Page " + mCurrentPage);
	}

	/// <summary>
	/// Invoked after turns; it does nothing outside chapter mode, so a call that fires after a
	/// story is loaded has no effect.
	/// </summary>
	public void FillChapters()
	{
		if (mChapterSelection)
		{
			ChapterSelection.Get.FillChapters(mCurrentPage);
			ChapterSelection.Get.Show(true);
		}
	}

	/// <summary>
	/// Builds the chapter-selection book from blank pages, one for each CHAPTERS_PER_PAGE folders,
	/// with ChapterSelection drawing the chapter list over them.
	/// </summary>
	public void LoadStorybook(bool showCover = true)
	{
		if(StorybookManager.Get == null) { return; }

		Camera.main.collider.enabled = false;

		ShowCorners( false );

		Initialise();

		mChapterSelection = true;

		mThisStory = new IllustratedStorybook("Chapters");

		mThisStory.IllustratedStorybookEntryList = new List<StorybookEntry>();

		int numChapters = StorybookManager.Get.Storybooks.Folders.Count;
		// Integer ceiling of folders / 6: 13 folders give 12 / 6 + 1 = 3 pages, 6 give 1, and 0
		// give 1 because -1 / 6 truncates to 0.
		int numPages = ((numChapters - 1) / CHAPTERS_PER_PAGE) + 1;
		for (int i = 0; i < numPages; i++)
		{
			mThisStory.AddEntry(new StorybookEntry(BlankPageTexture, string.Empty, new StorybookEntryMetaData(), true));
		}

		mTumblerIndices = new List<List<List<int> > >();

		ChapterSelection.Get.Show(false);
		HideTheEnd();
		HideCaptions();

		UpdateArrows();

		// Without the cover, the book opens directly at page 1; arrows are updated again because
		// the page changed.
		if (!showCover)
		{
			mCurrentPage = 1;
			mPageMaterials[1].mainTexture = mThisStory.IllustratedStorybookEntryList[0].SnapShot;
			FillChapters();
			UpdateArrows();
		}
	}

	/// <summary>
	/// Loads the folder at index in story mode and opens it through IncrementPage, which opens the
	/// cover only from page 0, as Initialise and ReleaseStorybook leave it.
	/// </summary>
	public void LoadStorybook(int index)
	{
		if(StorybookManager.Get == null) { return; }

		Camera.main.collider.enabled = false;

		ShowCorners(true);

		mChapterSelection = false;

		StorybookManager.FolderInfo folder = StorybookManager.Get.Storybooks.Folders[index];

		Storybook storybook = new Storybook();
		storybook.Name = folder.Name;
		mThisStory = StorybookManager.Get.DeserializeStoryBook(storybook);

		// On first view the tutorial is shown after half a second, and the folder's Storybook.xml
		// is read, its SawTutorial flag set and the file written back.
		if( mThisStory.SawTutorial == false )
		{
			Invoke("ShowTutorialDarwin", 0.5f);

			string storyBookFolder = StorybookManager.GetStorybookFolder(mThisStory.Name);
			string xmlFileName = System.IO.Path.Combine(StorybookManager.GetStorybooksFolderName(), folder.Name);
			xmlFileName = System.IO.Path.Combine(xmlFileName, "Storybook.xml");

			Storybook xStorybook = Serialization.FromFile<Storybook>(xmlFileName);
			xStorybook.SawTutorial = true;
			Serialization.ToFile<Storybook>(xStorybook, xmlFileName);
		}

		string tumblerFilename = System.IO.Path.Combine(StorybookManager.Get.mCurrentStorybookPath,
			"TumblerIndicies.xml");
		
		
		// A story without saved tumbler data starts with an empty list.
		if(Serialization.FileExists(tumblerFilename))
		{
			mTumblerIndices = Serialization.FromFile<List<List<List<int> > >>(tumblerFilename);
		}
		else
		{
			mTumblerIndices = new List<List<List<int> > >();
		}
		
		// The later material gets the first entry before the cover opens, so the story must have
		// at least one entry.
		mPageMaterials[1].mainTexture = mThisStory.IllustratedStorybookEntryList[0].SnapShot;

		HideTheEnd();
		HideCaptions();

		IncrementPage();
	}

	/// <summary>
	/// Undoes a load: re-enables the main camera collider, resets paging, saves tumbler indices for
	/// a story, clears captions and destroys every entry texture.
	/// </summary>
	public void ReleaseStorybook()
	{
		if (Camera.main != null)
		{
			Camera.main.collider.enabled = true;
		}

		// if brimenix is talking, manually kill him, else tumblers get frozen when we reload the next storybook
		if ( BRIMENIXInteractionManager.Get().IsDarwinTalking() )
		{
			BRIMENIXInteractionManager.Get().HideTutorial();
		}

		mCurrentPage = TOP_PAGE;

		mDirection = 0;

		// The mode flag still describes the book being released, so chapter-selection books never
		// write tumbler data; an empty storybook path also skips the save.
		if (!Get().ChapterSelectionMode)
		{
			if (mTumblerIndices != null && StorybookManager.Get.mCurrentStorybookPath != string.Empty)
			{
				Serialization.ToFile<List<List<List<int> > >>(mTumblerIndices, 

				                                              System.IO.Path.Combine(StorybookManager.Get.mCurrentStorybookPath,
				                                                                     "TumblerIndicies.xml"));
			}
		}

		if (StorybookCaptionManager.Get() != null)
		{
			StorybookCaptionManager.Get().CleanUp();
		}

		if (mThisStory != null)
		{
			foreach (StorybookEntry entry in mThisStory.IllustratedStorybookEntryList)
			{
				entry.DestroyTexture();
			}
		}

		mThisStory = null;
	}

	/// <summary>
	/// Starts quitting. With the book open, the cover closes backwards and Update quits when it
	/// stops. At page 0, mAnimating is set true so the next Update sees the idle cover and quits at
	/// once.
	/// </summary>
	public void Reset()
	{
		CancelInvoke("OnIncrementDone");
        CancelInvoke("OnDecrementDone");
		CancelInvoke("FillChapters");
        CancelInvoke("ShowCaptions");
        ChapterSelection.Get.Show(false);
        LeftArrow.SetActive(false);
        RightArrow.SetActive(false);
        TheEnd.SetActive(false);

        HideCaptions();

		if(mCurrentPage > 0)
        {
	        Cover.animation["cover_turn"].speed = -StorybookPages.PAGE_TURNING_SPEED;
	        Cover.animation["cover_turn"].time = Cover.animation["cover_turn"].length;
	        Cover.animation.Play("cover_turn");
		}
		else
		{
			mAnimating = true;
		}

		mQuitting = true;
	}

	void ShowTutorialDarwin()
	{
		TutorialUIManager.Get().TriggerTutorialEventAlways(TutorialUIManager.Events.Storybook);
	}

	/// <summary>
	/// From page 2 on in a story, destroys the texture of entry n - 2; for example, entry 1 after
	/// reaching page 3.
	/// </summary>
	void OnIncrementDone()
	{
		if (!mChapterSelection && mCurrentPage > 1)
		{
			ReleasePreviousPageTexture();
		}
		
		UpdateArrows();
	}

	/// <summary>
	/// In a story, destroys the texture of entry n, the page just turned back from (entry 2 when
	/// going from page 3 to 2), then reapplies entry n - 1 with its captions.
	/// </summary>
	void OnDecrementDone()
	{
		if (!mChapterSelection)
		{
			ReleaseNextPageTexture();
		}
		
		SetUpPage(mDirection);
		
		UpdateArrows();
	}

	void HideArrows()
	{
		LeftArrow.SetActive(false);
		RightArrow.SetActive(false);
	}

	/// <summary>
	/// The left arrow shows from page 1 up. The right arrow is always on in a story, where paging
	/// past the end returns to chapter selection, and in chapter mode it shows only before the last
	/// page.
	/// </summary>
	void UpdateArrows()
	{
		bool bLeft = (mCurrentPage > 0);
		bool bRight = (!mChapterSelection || mCurrentPage < mThisStory.GetNumPages());
		
		LeftArrow.SetActive(bLeft);
		RightArrow.SetActive(bRight);
	}

	/// <summary>
	/// The End appears on a story's last page at 20% of the delay; otherwise it is hidden at 80%.
	/// </summary>
	void UpdateTheEnd(float animLength)
	{
		bool bEnd = mCurrentPage == mThisStory.GetNumPages() && !mChapterSelection;

		if(bEnd)
		{
			Invoke("ShowTheEnd", 0.2f * animLength);
		}
		else
		{
			Invoke("HideTheEnd", 0.8f * animLength);
		}
	}

	void ShowTheEnd()
	{
		TheEnd.SetActive(true);
	}

	void HideTheEnd()
	{
		TheEnd.SetActive(false);
	}
	
	void HideChapters()
	{
		ChapterSelection.Get.Show(false);
	}
	
	void ShowCaptions()
	{
		StorybookCaptionManager.Get().Initialise(mCurrentEntry);
	}
	
	/// <summary>
	/// Also hides the tutorial object.
	/// </summary>
	void HideCaptions()
	{
		Tutorial.SetActive(false);
		StorybookCaptionManager.Get().CleanUp();
	}

	void ReleaseNextPageTexture()
	{
		mThisStory.IllustratedStorybookEntryList[mCurrentPage].DestroyTexture();
	}

	void ReleasePreviousPageTexture()
	{
		mThisStory.IllustratedStorybookEntryList[mCurrentPage - 2].DestroyTexture();
	}
	
	/// <summary>
	/// Only acts after a backward turn onto a page above the cover.
	/// </summary>
	void SetUpPage(int iDir)
	{
		if (iDir == -1 && mCurrentPage > 0)
		{
			mPageMaterials[1].mainTexture = mThisStory.IllustratedStorybookEntryList[mCurrentPage - 1].SnapShot;
			StorybookCaptionManager.Get().Initialise(mThisStory.IllustratedStorybookEntryList[mCurrentPage - 1]);
		}
	}
	
	/// <summary>
	/// true shows the corner meshes and hides the plain page meshes; false does the reverse.
	/// </summary>
	void ShowCorners( bool show )
	{
		mPage0.renderer.enabled = !show;
		mPage1.renderer.enabled = !show;

		mPage0Corners.renderer.enabled = show;
		mPage1Corners.renderer.enabled = show;
	}
}
