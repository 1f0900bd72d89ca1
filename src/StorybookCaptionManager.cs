/*
 * A single shared manager that lays out a storybook entry's caption over several line controllers.
 * Initialise hides all lines, then activates them in order, passing each one the start slot
 * returned by the previous line until a line returns 0. The background grows by one line height
 * per active line, and the used lines move to recorded positions so they sit centred.
 */
using System.Collections.Generic;

using UnityEngine;

public class StorybookCaptionManager : CalletorBehaviour
{

    public List<StorybookCaptionController> Lines;
    public GameObject Background;
    public UISprite BackgroundSprite;
    /// <summary>
    /// Local positions of the Lines, captured in Start in the same order; Initialise reads indices
    /// 0–3.
    /// </summary>
    public List<Vector3> mLinesPositions;

    private const int LINE_HEIGHT = 32;

    /// <summary>
    /// Set by a line controller on the first customisation click, so the analytics event goes out
    /// once while the flag stays true.
    /// </summary>
    public bool HaveSentStoryBookCustomization { get; set; }
	
    private static StorybookCaptionManager sStorybookCaptionManager = null;
    public static StorybookCaptionManager Get()
    {
        return sStorybookCaptionManager;
    }

    protected override void Awake()
    {
        base.Awake();
        // The first instance becomes the one Get returns; later instances only log an error.
        if (sStorybookCaptionManager == null)
        {
            sStorybookCaptionManager = this;
        }
        else
        {
            DebugUtils.LogError("Multiple CaptionManagers in this scene!!!, SORT IT OUT!!!!");
        }

    }
   
    private void Start()
    {
        foreach (StorybookCaptionController lx in Lines)
        {
            mLinesPositions.Add(lx.transform.localPosition);
        }
        
    }
    
    private void Update()
    {
        return;
    }

    public void Initialise(BaseStorybookEntry xEntry)
    {
        CleanUp();
        int start = 0;
        // Query storybook
        List<List<string>> queryresult = StorybookTextData.QueryStorybook(xEntry);
        if (queryresult == null || queryresult.Count == 0)
        {
            return;
        }

        Background.SetActive(true);
        // The background starts at one line height and gains one per activated line, so two lines
        // give 32 + 64 = 96.
        BackgroundSprite.height = LINE_HEIGHT;
        int index = 0;
        foreach (StorybookCaptionController controller in Lines)
        {
            BackgroundSprite.height += LINE_HEIGHT;
            controller.gameObject.SetActive(true);
            start = controller.Initialise(xEntry, start);
            ++index;
            // A return of 0 means the rest of the caption fitted on this line.
            if (start == 0)
                break;
        }

        //  reposition the lines so they are in the centre
        switch (index)
        {
            // Fewer lines move to lower recorded slots: one line takes slot 1, two take 1–2, three
            // take 1–3, and four use all of them.
            case 1:
                Lines[0].transform.localPosition = mLinesPositions[1];
                break;
            case 2:
                Lines[0].transform.localPosition = mLinesPositions[1];
                Lines[1].transform.localPosition = mLinesPositions[2];
                break;
            case 3:
                Lines[0].transform.localPosition = mLinesPositions[1];
                Lines[1].transform.localPosition = mLinesPositions[2];
                Lines[2].transform.localPosition = mLinesPositions[3];
                break;
            case 4:
                Lines[0].transform.localPosition = mLinesPositions[0];
                Lines[1].transform.localPosition = mLinesPositions[1];
                Lines[2].transform.localPosition = mLinesPositions[2];
                Lines[3].transform.localPosition = mLinesPositions[3];
                break;
            default:
                break;

        }
    }

    public void CleanUp()
    {
        Background.SetActive(false);
        foreach (StorybookCaptionController controller in Lines)
        {
            controller.gameObject.SetActive(false);
        }
    }
}
