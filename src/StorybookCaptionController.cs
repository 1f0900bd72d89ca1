/*
 * Lays out one line of a storybook caption in an NGUI label. Plain words are printed in the label
 * itself, while each multi-option "tumbler" word is shown as stacked caption objects placed over a
 * gap left in the text. Initialise splits the queried entry into word slots and fills the label
 * until its printed width passes 800. It returns the slot where the next line should start, then
 * makes sure the page's shared selection table has a row for this line, spawns one object per
 * option and rewrites the label with the saved choices. A first click on a tumbler opens it and
 * disables colliders on every line; clicking an option stores the choice, rebuilds the text and
 * closes the tumbler.
 */
using System;
using System.Collections.Generic;
using System.Text;
using System.Xml.Serialization;

using UnityEngine;

public class StorybookCaptionController : CalletorBehaviour
{
    public GameObject CaptionPrefab;                //  GameObject for caption
    /// <summary>
    /// Row of this line in the page's selection table: StorybookPages
    /// mTumblerIndices[page][LineIndex][tumbler] holds the chosen option of each tumbler on this
    /// line.
    /// </summary>
    public int LineIndex = 0;

    /// <summary>
    /// Also the spacing used when stacking options vertically: each option sits one label height
    /// plus this value above the previous one.
    /// </summary>
    private const float LABEL_Y_OFFSET = 25;         //  Distance between the tumbler label and its options
    /// <summary>
    /// Gates the sticker child (child 0) of the option objects; even when true, a closed tumbler
    /// shows the sticker only on its chosen option.
    /// </summary>
    private const bool SHOW_STICKERS = true;

    private UILabel mCaptionLabel = null;           //  UILabel that will display the caption string
    private BoxCollider mPageCollider = null;       //  BoxCollider of the page that will be used for collision detection
    private Vector2 mStrokeStart;                   //  Coordinates of the pen stroke
    /// <summary>
    /// One entry per multi-option slot that fits on this line, in left-to-right order, so its index
    /// matches the third index of mTumblerIndices.
    /// </summary>
    private List<StorybookTumbler> mTumblerOptionList = new List<StorybookTumbler>();
                                                    //  List of gameObjects for the tumbler options
    private List<GameObject> mTumblerList = new List<GameObject>();
                                                    //  List of gameObjects for the tumblers
    private bool mAnimating = false;                //  Tumbler animating flag
    /// <summary>
    /// Single-bit mask for the "GUI" layer, built in Awake by shifting 1 left by that layer's
    /// number.
    /// </summary>
    private int mGUILayerMask = 0;
    /// <summary>
    /// Index in mCaption of the first slot shown on this line.
    /// </summary>
    private int mStart = 0;
    /// <summary>
    /// Index of the slot that overflowed this line and starts the next one, or 0 when every slot
    /// from mStart fitted.
    /// </summary>
    private int mEnd = 0;
    /// <summary>
    /// Word slots: an inner list with one string is a plain word, and one with several strings is a
    /// tumbler's options.
    /// </summary>
    private List<List<string>> mCaption = null;


    /// <summary>
    /// Finds the caption label among the children and the page collider by its scene name, logging
    /// an error if that object is absent.
    /// </summary>
    protected override void Awake()
    {
        base.Awake();
        mCaptionLabel = GetComponentInChildren<UILabel>();
        
        GameObject collider = GameObject.Find("PageCollider");
        if (collider != null)
        {
            mPageCollider = collider.GetComponent<BoxCollider>();
        }
        else
        {
            Debug.LogError("Missing Collider in Storybook");
        }

        mGUILayerMask = 1 << (LayerMask.NameToLayer("GUI"));
    }

    /// <summary>
    /// Destroys the spawned option objects whenever the line is deactivated, which the manager's
    /// CleanUp does to every line before a new entry is laid out.
    /// </summary>
    private void OnDisable()
    {
        Unregister();
    }

    private void OnDrawGizmosSelected()
    {
        Gizmos.color = new Color(1, 0, 0, 0.5F);
    }

    /// <summary>
    /// The null check skips objects already destroyed, since Unity's == reports them as null. Both
    /// lists are cleared together so that mTumblerList and mTumblerOptionList stay paired by
    /// position.
    /// </summary>
    public void CleanUpTumblers()
    {
        foreach( GameObject tumbler in mTumblerList )
        {
            if( tumbler != null )
            {
                UnityEngine.Object.Destroy( tumbler );
            }
        }
        mTumblerList.Clear();
        mTumblerOptionList.Clear();
    }

    /// <summary>
    /// Returns the mCaption index of the first slot that did not fit, or 0 when everything from
    /// start fitted, which the manager reads as "no more lines needed".
    /// </summary>
    public int Initialise(BaseStorybookEntry xEntry, int start)
    {
        mStart = start;
        // Reset so that RefreshString runs to the end of mCaption unless an overflow below sets a
        // new stop.
        mEnd = 0;
        // Deal with building caption if tumblers were set
        mTumblerOptionList = new List<StorybookTumbler>();
        StringBuilder captionSb = new StringBuilder();
        //////// Note: Assumption is that all tumblers for a page are added at the same time without string inbetween tumblers
        // Display Caption
        List<List<string>> list = StorybookTextData.QueryStorybook(xEntry);
        mCaption = new List<List<string>>();

        for (int i = 0; i < list.Count; i++)
        {
            List<string> lList = list[i];
            // A single-string entry is split on spaces so that each word becomes its own slot,
            // e.g. ["the big dino"] gives three slots. An entry with several strings stays as one
            // tumbler slot.
            if (lList.Count == 1)
            {
                string[] subStrings = lList[0].Split(' ');
                foreach (string subString in subStrings)
                {
                    List<string> dummy = new List<string>();
                    dummy.Add(subString);
                    mCaption.Add(dummy);
                }
            }
            else
            {
                mCaption.Add(lList);
            }
        }


        if (mCaption != null)
        {
            for (int i = mStart; i < mCaption.Count; ++i)
            {
                List<string> lList = mCaption[i];
                // Snapshot of the text before this slot, restored if the slot pushes the line past
                // the width limit.
                StringBuilder backup = new StringBuilder(captionSb.ToString());
                if (lList == null)
                    break;
                if (lList.Count == 1)
                {
                    captionSb.Append(StorybookTextData.Append(lList[0]));
                }
                else
                {
                    // The longest rendered option reserves the gap, so the width test below
                    // measures the widest case.
                    string bestTumblerString = string.Empty;
                    List<string> tumblerStringList = new List<string>();
                    foreach (string tumbler in lList)
                    {
                        string tumblerString = StorybookTextData.Append(tumbler);
                        if (tumblerString.Length > bestTumblerString.Length)
                        {
                            bestTumblerString = tumblerString;
                        }
                        tumblerStringList.Add(tumblerString);
                    }
                    StorybookTumbler tumblerOptionList = new StorybookTumbler();
                    tumblerOptionList.mTumblerOptions = tumblerStringList;
                    // mStart is the label width before this slot's text (0 at line start), and
                    // mEnd, set after appending, is the width including it. Together they give the
                    // gap's horizontal span in label pixels.
                    tumblerOptionList.mStart = captionSb.Length == 0 ? 0 : mCaptionLabel.width;
                    captionSb.Append(new string(' ', 3));
                    // The option text sits inside an NGUI colour tag closed by [-], so it takes up
                    // its width in the label while the tumbler objects are drawn over that space.
                    captionSb.Append("[00000000]" + bestTumblerString + "[-]");
                    captionSb.Append(new string(' ', 3));
                    mCaptionLabel.text = captionSb.ToString();
                    mCaptionLabel.UpdateNGUIText();
                    tumblerOptionList.mEnd = mCaptionLabel.width;
                    mTumblerOptionList.Add(tumblerOptionList);
                }
                mCaptionLabel.text = captionSb.ToString();
                mCaptionLabel.UpdateNGUIText();
                // If the printed width exceeds 800, the slot is rolled back: its tumbler entry is
                // removed, the text is restored and i becomes mEnd. For example, if slots 0–6 fit
                // and slot 7 reaches 830, mEnd is 7 and the next line starts there.
                if (NGUIText.CalculatePrintedSize(mCaptionLabel.text).x > 800)
                {
                    if (lList.Count > 1)
                        mTumblerOptionList.RemoveAt(mTumblerOptionList.Count - 1);
                    captionSb = backup;
                    mEnd = i;
                    break;
                }
            }
        }
        mCaptionLabel.text = captionSb.ToString();
        // SetupIndices must run before GenerateTumblers, which reads
        // mTumblerIndices[page][LineIndex][i]. RefreshString in turn moves the objects that
        // GenerateTumblers put into mTumblerList.
        SetupIndices();
        GenerateTumblers();
        SetupTumblers();
        RefreshString();
        return mEnd;
    }

    public void Unregister()
    {
        CleanUpTumblers();
    }

    /// <summary>
    /// Spawns one caption object per option of each tumbler and appends them to mTumblerList in
    /// tumbler-then-option order, which RefreshString relies on when it walks that list with a
    /// single counter.
    /// </summary>
    private void GenerateTumblers()
    {
        for (int i = 0; i < mTumblerOptionList.Count; ++i)
        {
			StorybookTumbler tumblerData = mTumblerOptionList[i];
            if (tumblerData != null)
            {
                tumblerData.mCaptionLabels = new List<UILabel>();
                foreach (string option in tumblerData.mTumblerOptions)
                {
					GameObject captionObj = (GameObject)UnityEngine.Object.Instantiate(CaptionPrefab);
                    if (captionObj != null)
                    {
						mTumblerList.Add( captionObj );
                        captionObj.SetActive(true);
                        captionObj.transform.parent = transform;
                        captionObj.transform.localScale = mCaptionLabel.transform.localScale;
                        captionObj.transform.localRotation = mCaptionLabel.transform.localRotation;
                        captionObj.transform.localPosition = mCaptionLabel.transform.localPosition;
                        captionObj.transform.GetChild(0).localScale = new Vector3(0.8f, 0.8f, 0.8f);
						
                        Vector3 pos = captionObj.transform.localPosition;

                        // Keeps the label's own local x before the gap offset, so that
                        // RefreshString can recompute the position from it after the text changes.
                        tumblerData.mOriginalPos = pos.x;
                        // The gap centre is converted from left-based label pixels to centre-based
                        // ones by subtracting half the label width. With mStart 100, mEnd 180 and
                        // width 600, this gives 100 + 40 − 300 = −160.
                        pos.x += tumblerData.mStart + (tumblerData.mEnd - tumblerData.mStart) / 2f - (mCaptionLabel.width / 2);
                        // The n-th option, where n counts the labels already made, is raised n
                        // steps of (label height + 25).
                        pos.y += (mCaptionLabel.height + LABEL_Y_OFFSET) * tumblerData.mCaptionLabels.Count;
                        captionObj.transform.localPosition = pos;
						
                        Tumbler tumbler = captionObj.GetComponent<Tumbler>();
                        tumbler.TumblerListIndex = i;
                        tumbler.TumblerIndex = tumblerData.mCaptionLabels.Count;
                        int page = StorybookPages.Get().mCurrentPage - 1;
                        // Only the saved option of this tumbler gets a collider, text and sticker;
                        // the other options start blank.
                        bool enable = (tumbler.TumblerIndex == StorybookPages.Get().mTumblerIndices[page][LineIndex][i]);
                        captionObj.GetComponent<BoxCollider>().enabled = enable;
						
                        UILabel label = captionObj.GetComponent<UILabel>();
						if (!enable) 
						{
							label.text = string.Empty;
						}
						else 
						{
							int idx = StorybookPages.Get().mTumblerIndices[page][LineIndex][i];
							label.text = mTumblerOptionList[i].mTumblerOptions[idx];
						}
						
                        tumblerData.mCaptionLabels.Add(label);
                        captionObj.transform.GetChild(0).gameObject.SetActive(SHOW_STICKERS && enable);

                        // The chosen label swaps places with label 0, so the chosen option
                        // occupies the bottom position while the list order still matches the
                        // option order. When the chosen index is 0, it swaps with itself.
                        if (enable)
                        {
                            //  if this is the inital setup then put the enabled tumbler in the first position
                            Vector3 position = tumblerData.mCaptionLabels[tumbler.TumblerIndex].transform.localPosition;
                            tumblerData.mCaptionLabels[tumbler.TumblerIndex].transform.localPosition = tumblerData.mCaptionLabels[0].transform.localPosition;
                            tumblerData.mCaptionLabels[0].transform.localPosition = position;
                        }

                    }
                }
            }

        }
    }

    /// <summary>
    /// A click on a closed tumbler opens it; a click while it is open records the clicked option.
    /// The analytics event is sent only while the manager's flag is still false.
    /// </summary>
    public void OnTumblerClicked(int listIndex, int tumblerIndex)
    {
        StorybookTumbler tumblerData = mTumblerOptionList[listIndex];
        bool tumblerIsActive = tumblerData.active;
		if (!StorybookCaptionManager.Get().HaveSentStoryBookCustomization) 
		{
			StorybookCaptionManager.Get().HaveSentStoryBookCustomization = true;
			AnalyticsManager.Get.LogEvent(eAnalyticEventType.STORYBOOK_Customisation);
		}
		
        if (tumblerIsActive)
        {
            int page = StorybookPages.Get().mCurrentPage - 1;
            // The old choice is read before being overwritten, because CloseOpenTumblers needs it
            // to swap positions.
            int previousTumblerIndex = StorybookPages.Get().mTumblerIndices[page][LineIndex][listIndex];
            StorybookPages.Get().mTumblerIndices[page][LineIndex][listIndex] = tumblerIndex;
            RefreshString();
            CloseOpenTumblers(previousTumblerIndex);
            EnableFirstTumblersCollidersForAllLines();
        }
        else
        {
            tumblerData.active = true;
            // Disables colliders on every line, and the loop below re-enables only this tumbler's
            // options, so only they accept clicks while it is open.
            DisableTumblersColliders();
            for (int i = 0; i < tumblerData.mCaptionLabels.Count; ++i)
            {
                tumblerData.mCaptionLabels[i].text = tumblerData.mTumblerOptions[i];
                tumblerData.mCaptionLabels[i].transform.GetChild(0).gameObject.SetActive(true);
                tumblerData.mCaptionLabels[i].collider.enabled = true;
                // Depths 9/8 lift the open options above closed ones, which CloseOpenTumblers sets
                // back to 7/6.
                tumblerData.mCaptionLabels[i].depth = 9;
                tumblerData.mCaptionLabels[i].GetComponentInChildren<UISprite>().depth = 8;
                AddRandomRotation(tumblerData.mCaptionLabels[i].gameObject);
            }
        }
    }

    /// <summary>
    /// After a choice, each line turns back on the collider of just the chosen option of each of
    /// its tumblers.
    /// </summary>
    private void EnableFirstTumblersCollidersForAllLines()
    {
        for (int i = 0; i < StorybookCaptionManager.Get().Lines.Count; ++i)
        {
            StorybookCaptionController controller = StorybookCaptionManager.Get().Lines[i];
            controller.EnableFirstTumblersColliders();
        }
    }

    private void EnableFirstTumblersColliders()
    {
        int page = StorybookPages.Get().mCurrentPage - 1;
        for (int i = 0; i < mTumblerOptionList.Count; ++i)
        {
            StorybookTumbler tumblerData = mTumblerOptionList[i];
            for (int x = 0; x < tumblerData.mCaptionLabels.Count; ++x)
            {
                tumblerData.mCaptionLabels[x].collider.enabled = (x == StorybookPages.Get().mTumblerIndices[page][LineIndex][i]);
            }
        }
    }

    private void DisableTumblersColliders()
    {
        for (int i = 0; i < StorybookCaptionManager.Get().Lines.Count; ++i)
        {
            StorybookCaptionController controller = StorybookCaptionManager.Get().Lines[i];
            for (int x = 0; x < controller.mTumblerOptionList.Count; ++x)
            {
                StorybookTumbler tumbler = controller.mTumblerOptionList[x];
                for (int y = 0; y < tumbler.mCaptionLabels.Count; ++y)
                {
                    tumbler.mCaptionLabels[y].collider.enabled = false;
                }
            }
        }
    }

    /// <summary>
    /// Closes only the first active tumbler found (note the break). The new choice takes the
    /// position held by the previous one, which is the bottom slot, and every other option is
    /// blanked.
    /// </summary>
    private void CloseOpenTumblers(int previousTumblerIndex)
    {
        for (int i = 0; i < mTumblerOptionList.Count; ++i)
        {
            StorybookTumbler tumblerData = mTumblerOptionList[i];
            if (tumblerData.active)
            {
                tumblerData.active = false;
                for (int x = 0; x < tumblerData.mCaptionLabels.Count; ++x)
                {
                    int page = StorybookPages.Get().mCurrentPage - 1;
                    bool enable = (x == StorybookPages.Get().mTumblerIndices[page][LineIndex][i]);
                    
					if (!enable) 
					{
						tumblerData.mCaptionLabels[x].text = string.Empty;
					}
					else
					{
						int idx = StorybookPages.Get().mTumblerIndices[page][LineIndex][i];
						tumblerData.mCaptionLabels[x].text = mTumblerOptionList[i].mTumblerOptions[idx];
						
                        Vector3 position = tumblerData.mCaptionLabels[previousTumblerIndex].transform.localPosition;
                        tumblerData.mCaptionLabels[previousTumblerIndex].transform.localPosition = tumblerData.mCaptionLabels[idx].transform.localPosition;
                        tumblerData.mCaptionLabels[idx].transform.localPosition = position;
                        
                    }

                    tumblerData.mCaptionLabels[x].depth = 7;
                    tumblerData.mCaptionLabels[x].GetComponentInChildren<UISprite>().depth = 6;
                    tumblerData.mCaptionLabels[x].collider.enabled = enable;
                    tumblerData.mCaptionLabels[x].transform.GetChild(0).gameObject.SetActive(SHOW_STICKERS && enable);
                }
                break;
            }
        }
    }

    /// <summary>
    /// Slides every option label of the tumbler up one step over 0.5 s with iTween and advances
    /// mCurrentIndex. At the last option, nothing happens.
    /// </summary>
    public void IncrementTumbler(StorybookTumbler xTumbler)
    {
        if (xTumbler.mCurrentIndex + 1 < xTumbler.mCaptionLabels.Count)
        {
            Vector3 vOffset = new Vector3(0, mCaptionLabel.height + LABEL_Y_OFFSET, 0);
            foreach (UILabel label in xTumbler.mCaptionLabels)
            {
                iTween.MoveTo
	            (
                   label.gameObject, iTween.Hash
	               (
	                   "position",      label.transform.localPosition + vOffset,
	                   "time",          0.5f,
	                   "islocal",       true,
	                   "oncomplete",    "OnAnimFinished",
	                   "oncompletetarget", this.gameObject
	               )
	            );
            }
            mAnimating = true;
            ++xTumbler.mCurrentIndex;
        }
    }

    /// <summary>
    /// Mirror of IncrementTumbler: it slides the labels down one step and stops at index 0.
    /// </summary>
    public void DecrementTumbler(StorybookTumbler xTumbler)
    {
        if (xTumbler.mCurrentIndex - 1 > -1)
        {
            Vector3 vOffset = new Vector3(0, mCaptionLabel.height + LABEL_Y_OFFSET, 0 );
            foreach (UILabel label in xTumbler.mCaptionLabels)
            {
				iTween.MoveTo
				( 
					label.gameObject, iTween.Hash
					(
						"position",      label.transform.localPosition - vOffset,
						"time",          0.5f,
						"islocal",       true,
                        "oncomplete",    "OnAnimFinished",
                        "oncompletetarget", this.gameObject
						)
				);
            }
            --xTumbler.mCurrentIndex;
            mAnimating = true;
        }
    }
    

    /// <summary>
    /// iTween calls this once per finished label; the first call clears the flag.
    /// </summary>
    public void OnAnimFinished()
    {
        if (mAnimating)
        {
            mAnimating = false;
        }
    }

    /// <summary>
    /// Grows the shared jagged table so that [page][LineIndex][i] exists for every tumbler on this
    /// line, filling new entries with 0 (the first option). mCurrentPage counts from 1, so a value
    /// of 3 with one stored page adds two page lists.
    /// </summary>
    private void SetupIndices()
    {
        while (StorybookPages.Get().mTumblerIndices.Count < StorybookPages.Get().mCurrentPage)
        {
            StorybookPages.Get().mTumblerIndices.Add(new List<List<int>>());
        }

        int page = StorybookPages.Get().mCurrentPage-1;
        // Any missing rows up to this line are created, each sized with this line's tumbler count.
        while (StorybookPages.Get().mTumblerIndices[page].Count < LineIndex + 1)
        {
            List<int> index = new List<int>();
            foreach (StorybookTumbler tumblerData in mTumblerOptionList)
            {
                index.Add(0);
            }
            StorybookPages.Get().mTumblerIndices[page].Add(index);
        }
        // A line saved with fewer tumblers (read at another age) grows to this line's count.
        while (StorybookPages.Get().mTumblerIndices[page][LineIndex].Count < mTumblerOptionList.Count)
        {
            StorybookPages.Get().mTumblerIndices[page][LineIndex].Add(0);
        }
    }

    /// <summary>
    /// Copies each saved choice into the tumbler's mCurrentIndex; the loop stops at the shorter of
    /// the two lists.
    /// </summary>
    private void SetupTumblers()
    {
        int page = StorybookPages.Get().mCurrentPage - 1;
        Vector3 vOffset = new Vector3(0, mCaptionLabel.height + LABEL_Y_OFFSET, 0);
        List<int> tumblerIndices = StorybookPages.Get().mTumblerIndices[page][LineIndex];
        for (int i = 0; i < tumblerIndices.Count && i < mTumblerOptionList.Count; ++i)
        {
            StorybookTumbler tumblerData = mTumblerOptionList[i];
            tumblerData.mCurrentIndex = tumblerIndices[i];
            foreach (UILabel label in tumblerData.mCaptionLabels)
            {
                Vector3 vPosition = label.transform.localPosition;
                label.transform.localPosition = vPosition;
            }
        }
    }

    /// <summary>
    /// Rebuilds the label from mStart to mEnd, or to the end when mEnd is 0, putting each tumbler's
    /// saved option in its slot. It re-measures mStart/mEnd so the gaps match the chosen word
    /// rather than the longest one.
    /// </summary>
    private void RefreshString()
    {
        StringBuilder captionSb = new StringBuilder();
        //////// Note: Assumption is that all tumblers for a page are added at the same time without string inbetween tumblers
        // Display Caption
        if (mCaption != null)
        {
            // Counts tumbler slots in text order, which matches the order of mTumblerOptionList.
            int tumblerIndex = 0;
            for (int i = mStart; i < mCaption.Count; ++i)
            {
                if (mEnd > 0 && i == mEnd)
                    break;
                List<string> lList = mCaption[i];
                if (lList == null)
                    break;
                if (lList.Count == 1)
                {
                    captionSb.Append(StorybookTextData.Append(lList[0]));
                }
                else
                {
                    int page = StorybookPages.Get().mCurrentPage - 1;
                    int index = StorybookPages.Get().mTumblerIndices[page][LineIndex][tumblerIndex];
                    string tumblerString = mTumblerOptionList[tumblerIndex].mTumblerOptions[index];
                    StorybookTumbler tumblerOptionList = mTumblerOptionList[tumblerIndex];

                    //  lList[index] contains the correct string
                    //              [mCurrentIndex] contains the UILabels located around the screen
                    //  in the string the best one chars of the word should be in the word to set the positons of the tumblers
                    tumblerOptionList.mStart = captionSb.Length == 0 ? 0 : mCaptionLabel.width;
                    captionSb.Append(new string(' ', 2));
                    captionSb.Append("[00000000]" + tumblerString + "[-]");
                    captionSb.Append(new string(' ', 3));
                    mCaptionLabel.text = captionSb.ToString();
                    mCaptionLabel.UpdateNGUIText();
                    tumblerOptionList.mEnd = mCaptionLabel.width;
                    tumblerIndex++;
                }

                mCaptionLabel.text = captionSb.ToString();
                mCaptionLabel.UpdateNGUIText();
            }
        }

		// Moves every spawned object to its tumbler's new gap centre. x walks mTumblerList in the
		// order it was filled, so tumblers with 3 and 2 options use x 0–2 and then 3–4.
		int x = 0;
		for (int i = 0; i < mTumblerOptionList.Count; ++i) 
		{
			StorybookTumbler tumbler = mTumblerOptionList[i];
			foreach( string tumblerString in tumbler.mTumblerOptions )
			{
				float mTempX = tumbler.mOriginalPos + tumbler.mStart + (tumbler.mEnd - tumbler.mStart) / 2f - (mCaptionLabel.width / 2);
				Vector3 mTempPos = mTumblerList[x].transform.localPosition;
				mTempPos.x = mTempX;
				mTumblerList[x].transform.localPosition = mTempPos;
				x++;
			}
		}
    }

    /// <summary>
    /// Resetting the rotation first keeps tilts from adding up across openings. The tilt lies
    /// within ±3 degrees, and the integer Range(0, 4) picks one of the flip values 0–3.
    /// </summary>
    private void AddRandomRotation(GameObject tumbler)
    {
        float rotationAngle = UnityEngine.Random.Range(-3.0f, 3.0f);
        tumbler.transform.localRotation = Quaternion.identity;
        tumbler.transform.Rotate(new Vector3(0, 0, rotationAngle));
        UISprite sprite = tumbler.GetComponentInChildren<UISprite>();
        sprite.flip = (UIBasicSprite.Flip)UnityEngine.Random.Range(0, 4);
    }

}
