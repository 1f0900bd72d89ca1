/*
 * Runs the question-builder window: a row of tumbler columns from which the player composes a
 * question, an ask button with leaf and arrow feedback, and an open and close animation. On enable
 * it loads the root question list from BRIMENIXInteractionManager into the first column. Each
 * column then reports its settled choice through OnSelectEmptyCell or OnUpdateColumn, which fill
 * or hide the columns to its right and switch the ask button. The button state is tracked apart
 * from the busy flag, so a state requested during a pending query is applied when
 * SetAskButtonBusy(false) runs.
 */
using UnityEngine;

using System.Collections;
using System.Collections.Generic;
using System.Text;

public class BRIMENIXThumblerView : CalletorBehaviour
{
    /// <summary>
    /// Set in Awake; columns read blueprints and icon lookups through it, so it must exist before
    /// any column initializes.
    /// </summary>
    public static BRIMENIXThumblerView Get{get;private set;}
    
    public UIAtlas BRIMENIXAtlus;
    public UIButton AskQuestionButton;
    public GameObject IconAndTextCellBluePrint, WordOnlyCellBluePrint;
    public BRIMENIXThumblerColumn[] ThumblerColumns;
    public GameObject LeavesRoot;
    public int WordOnlyCellHeight;
    public int WordAndIconCellHeight;
    
    /// <summary>
    /// The values double as animation speed: 1 plays the window clip forward and -1 plays it
    /// backwards.
    /// </summary>
    private enum BRIMENIXWindowDirection
    {
        IN = 1,
        OUT = -1
    }
    
    private bool mIsAwaked;
    private GameObject mArrowObject;
    private GameObject mThrobber;
    private TweenScale[] mLeafTweens;
    /// <summary>
    /// While this is true, SetActiveAskButton only records the requested state and leaves the
    /// button and leaves unchanged.
    /// </summary>
    private bool mIsBRIMENIXBusy;
    /// <summary>
    /// The last requested ask-button state, restored when the busy state ends.
    /// </summary>
    private bool mIsCorrectQuestion;

    private bool QueryBRIMENIX = true;
    /// <summary>
    /// Word-to-icon table loaded in Awake; IsIconAvailable and GetIconFileName search it linearly.
    /// </summary>
    private List<BRIMENIXWordIconPair> BrimenixIconIndex;
    
    /// <summary>
    /// Pending-action flags, set by SetInteractiveQuery and SetLocationQuery and used once when the
    /// spoken answer finishes.
    /// </summary>
    private bool mInteractiveQuery= false;
    private PlayerManager.NurturingType mInteractiveQuery_RouteTo;
    
    private bool mLocationQuery = false;
    private string mLocationQuery_Target;

    //Standard Methods
    protected override void Awake()
    {
        base.Awake();
        
        Get = this;
        
        LoadAssestList();
        
        mLeafTweens = LeavesRoot.GetComponentsInChildren<TweenScale>();
        // The ask button must have children named Icon and Throbber.
        mArrowObject = AskQuestionButton.transform.FindChild("Icon").gameObject;
        mThrobber = AskQuestionButton.transform.FindChild("Throbber").gameObject;
        
        mIsAwaked = true;
    }

    private void OnEnable()
    {   
        // The refresh below needs the tweens and button children that Awake caches.
        if(!mIsAwaked)
            return;
        
        if(BRIMENIXInteractionManager.Get() == null)
        {
            return;    
        }
        
        
        mThrobber.SetActive(false);
        // Snaps the leaves to their tween start scale without animating them.
        HideLeaves();
        List<QuestionBuilderNode> questionList = BRIMENIXInteractionManager.Get().GetQuestionList();
        
        InitializeTumbler(questionList);
        
        // Show BRIMENIXThumblerWindow
        PlayBRIMENIXThumblerWindowAnimation(BRIMENIXWindowDirection.IN);
    }
    
    public void Start()
    {
        // Requires BRIMENIXInteractionManager.Get() to return an instance both here and in
        // OnDestroy.
        BRIMENIXInteractionManager.Get().StartConstructingQuestion += HandleAcapelaFinishTalking;
    }

    public void OnDestroy()
    {
        BRIMENIXInteractionManager.Get().StartConstructingQuestion -= HandleAcapelaFinishTalking;
    }

    //Public Methods
    public void OnSelectEmptyCell(int columnId)
    {
        SetActiveAskButton(false);
        HideAnyRightHandSideColumns(columnId + 1);
    }
    
    public void OnUpdateColumn(int columnId, List<QuestionBuilderNode> questionList)
    {
        int rightSideColumnId = columnId + 1;
        // A single node with empty text marks the end of a question, so the column just chosen
        // completes it.
        if(questionList.Count == 1 && questionList[0].GetString() == string.Empty)
        {
            SetActiveAskButton(true);
            HideAnyRightHandSideColumns(rightSideColumnId);
            return;
        }
        
        InitializeNextColumn(questionList, rightSideColumnId);
    }
    
    public void HideAnyRightHandSideColumns(int rightHandIndex)
    {
        // Hides every column from rightHandIndex to the last; an index at or past the end hides
        // none.
        for(int loopColomn = rightHandIndex; loopColomn < ThumblerColumns.Length; loopColomn++)
        {
            ThumblerColumns[loopColomn].HideColum();
        }
    }
    
    public void SetAskButtonBusy(bool status)
    {
        mThrobber.SetActive(status);
        mIsBRIMENIXBusy = status;
        
        // While busy, the arrow is hidden and the button disabled whatever mIsCorrectQuestion
        // holds.
        if(status)
        {
            mArrowObject.SetActive(false);
            AskQuestionButton.isEnabled = false;
        }
        else
        {
            // When no longer busy, this reapplies the last requested state; for example, a
            // question completed during a query re-enables the button now.
            SetActiveAskButton(mIsCorrectQuestion);
        }
    }
    
    public bool IsIconAvailable(string word)
    {
        foreach(BRIMENIXWordIconPair loopPair in BrimenixIconIndex)
        {
            // The comparison ignores case, so "Where" matches an entry stored as "where".
            if(loopPair.BrimenixWord.ToLower().Equals(word.ToLower()))
                return true;
        }
        
        return false;
    }
    
    public string GetIconFileName(string brimenixWord)
    {
        foreach(BRIMENIXWordIconPair loopPair in BrimenixIconIndex)
        {
            if(loopPair.BrimenixWord.ToLower().Equals(brimenixWord.ToLower()))
                return loopPair.IconFileName;
        }
        
        // No match yields an empty string rather than null.
        return string.Empty;
    }

    //Private Methods ================
    //Initialization =================
     private void InitializeNextColumn(List<QuestionBuilderNode> questionList, int rightSideColumnId)
    {
        // When no column exists to the right, the selection's children are dropped and the ask
        // button stays off.
        if(rightSideColumnId < ThumblerColumns.Length)
        {
            ThumblerColumns[rightSideColumnId].Initialize(questionList);
            HideAnyRightHandSideColumns(rightSideColumnId + 1);
        }
        
        // Runs in both branches, because filling a column or having none to fill does not complete
        // a question.
        SetActiveAskButton(false);
    }
    
    private void InitializeTumbler(List<QuestionBuilderNode> questionList)
    {
        mIsBRIMENIXBusy = false;
        mIsCorrectQuestion = false;
        
        // A root list that is already complete enables asking without showing any column, and the
        // columns are left untouched.
        if(questionList.Count == 1 && questionList[0].GetString() == string.Empty)
        {
            SetActiveAskButton(true);
            return;
        }
        
        ThumblerColumns[0].Initialize(questionList);
        
        // Column 0 is filled first, and all others stay hidden until selections cascade to them.
        for(int loopColumn = 1; loopColumn < ThumblerColumns.Length; loopColumn++)
        {
            ThumblerColumns[loopColumn].HideColum();
        }
        
        SetActiveAskButton(false);
    }
    
    //Question Generation ==================================
    private string ConstructQuestion()
    {
        return string.Empty;
    }
    
    private void CleanQuestionBuilder()
    {
        foreach(BRIMENIXThumblerColumn loopColumn in ThumblerColumns)
        {
            loopColumn.HideColum();
            // Removing the callback stops the columns from reporting selections back to this view
            // while the window closes.
            loopColumn.CellRoot.GetComponent<UICenterOnChild>().onFinished = null;
        }
    }
    
    //Visual Feedback ==================================
    private void SetActiveAskButton(bool state)
    {
        // Recorded even while busy, so SetAskButtonBusy(false) can apply it later.
        mIsCorrectQuestion = state;
        
        if(mIsBRIMENIXBusy)
             return;
        
        AskQuestionButton.isEnabled = state;
        
        foreach(TweenScale loopLeaf in mLeafTweens)
        {
            if(state)
            {
                // Leaves grow when asking is possible and shrink back otherwise.
                loopLeaf.PlayForward();
            }
            else
            {
                loopLeaf.PlayReverse();
            }
            mArrowObject.SetActive(state);
        }
    }
    
    private void HideLeaves()
    {
        foreach(TweenScale loopLeaf in mLeafTweens)
        {
            // Sets each leaf's scale to its tween's from value directly, without playing the
            // tween.
            loopLeaf.gameObject.transform.localScale = loopLeaf.from;
        }
    }

    //Animation Over Time ======================
    private void PlayBRIMENIXThumblerWindowAnimation(BRIMENIXWindowDirection direction)
    {
        // Casting the direction gives a speed of 1 or -1; OUT starts at the clip's end, so the
        // reversed playback runs the whole clip.
        animation[animation.clip.name].speed = (int)direction;
        if(direction == BRIMENIXWindowDirection.IN)
        {
            animation[animation.clip.name].time = 0;
        }
        else
        {
            animation[animation.clip.name].time = animation[animation.clip.name].length;
        }
        
        animation.Play();
        
        StartCoroutine(WaitUntillAnimationFinish(direction));
    }
    
    IEnumerator WaitUntillAnimationFinish(BRIMENIXWindowDirection direction)
    {
        // Waits the clip's length in seconds, which matches the playback time at speed 1 or -1.
        yield return new WaitForSeconds(animation.clip.length);

        // OUT opens the exploration menu. IN re-centres the first column on its empty cell once
        // the window is fully shown; this does nothing if the column has no cells.
        if(direction == BRIMENIXWindowDirection.OUT)
        {
            MenuManager.Get.ShowMenuByType(MenuManager.MenuType.ExplorationUI);
        }
        else
        {
            // Everything is hidden...
            ThumblerColumns[0].CenterOnEmptyCell();
        }

        yield return 1;
    }
    
    private void LoadAssestList()
    {
        string FileName = "XML/BrimeNixWordIconsIndex";
        Object resource = Resources.Load(FileName);

        // The cast requires the resource at XML/BrimeNixWordIconsIndex to be a TextAsset; the list
        // it yields feeds IsIconAvailable and GetIconFileName.
        BrimenixIconIndex = Serialization.DeserialiseFromTextAsset<List<BRIMENIXWordIconPair>>((TextAsset)resource);
    }
    
    
    /// <summary>
    /// Queues a landmark route that starts when the current spoken answer finishes, in
    /// HandleAcapelaFinishTalking.
    /// </summary>
    public void SetLocationQuery(string location)
    {
        mLocationQuery = true;
        mLocationQuery_Target = location;
    }

    public void SetInteractiveQuery(PlayerManager.NurturingType xType)
    {
        mInteractiveQuery = true;
        mInteractiveQuery_RouteTo = xType;
    }
    
    private void HandleAcapelaFinishTalking (object sender, System.EventArgs e)
    {
        // Nothing happens while the window is inactive, so pending routes stay set until an answer
        // ends with the window shown.
        if(gameObject.activeInHierarchy)
        {
            SetAskButtonBusy(false);
    
            // Each pending route runs once: its flag is cleared, the window closes, and a new
            // pathing helper is created before routing. If both routes are set, both run,
            // interactive first.
            if (mInteractiveQuery)
            {
                mInteractiveQuery = false;
                OnClickExitThumbler();
                NurturingIconHandler.Get().InitialisePathingAgent();
                // PathToResource needs the helper that InitialisePathingAgent has just created.
                NurturingIconHandler.Get().PathToResource(mInteractiveQuery_RouteTo);
            }
    
            if (mLocationQuery)
            {
                mLocationQuery = false;
                OnClickExitThumbler();
                NurturingIconHandler.Get().InitialisePathingAgent();
                LandmarkManager.Get().PathToLandmark(mLocationQuery_Target);
            }
        }
    }


    //Callback methods
    public void OnClickAskQuestionButton()
    {
        // Construct the question out of what the player has selected from the slot machine
        StringBuilder questionSB = new StringBuilder();
        List<int> indexList = new List<int>();
        
        // Reads columns left to right until the first hidden one; each word is followed by a
        // space, so "Where" and "is" give "Where is ".
        foreach(BRIMENIXThumblerColumn loopColumn in ThumblerColumns)
        {
            if(loopColumn.IsHidden)
                break;
            questionSB.Append(loopColumn.GetSelectedWord() + " ");
            indexList.Add(loopColumn.GetSelectedIndex());
            
        }
        
        // The busy state lasts until the manager raises StartConstructingQuestion, which
        // HandleAcapelaFinishTalking handles.
        SetAskButtonBusy(true);
        
        // Query the server instead of using parsed layout
        DebugUtils.AssertMessage(QueryBRIMENIX, "YOU ARE NOT QUERYING BRIMENIX SERVER");
        
        BRIMENIXInteractionManager.Get().AskBRIMENIX(questionSB.ToString());
                       
        AchievementManager.Get.IncrementInteractionAchievement("eDarwin", 1);

        List<Transform> screenshotCharacters = new List<Transform>();
        StorybookEntryMetaData metaData = new StorybookEntryMetaData();
        string captionText = "Talked to Darwin";
        metaData.StorybookEvent = eStorybookEvent.eInteract;
		metaData.StorybookItem = eInteractionType.eDarwin;
		// Logs a storybook screenshot tagged as a Darwin interaction.
		StorybookManager.Get.TakeScreenShot(captionText, 0.0f, screenshotCharacters, metaData, true);


        AnalyticsManager.Get.LogEvent(eAnalyticEventType.DARWIN_Questions);
    }
    
    
    public void OnClickExitThumbler()
    {
        // Clears the columns before the closing animation; the exploration menu appears when the
        // animation ends.
        CleanQuestionBuilder();
        BRIMENIXInteractionManager.Get().HideQuestionBuilder();
        PlayBRIMENIXThumblerWindowAnimation(BRIMENIXWindowDirection.OUT);
    }
    
    public void LocalBRIMENIXQuery()
    {
        // Construct the question out of what the player has selected from the slot machine
        StringBuilder questionSB = new StringBuilder();
        List<int> indexList = new List<int>();
        
        foreach(BRIMENIXThumblerColumn loopColumn in ThumblerColumns)
        {
            if(loopColumn.IsHidden)
                break;
            questionSB.Append(loopColumn.GetSelectedWord() + " ");
            indexList.Add(loopColumn.GetSelectedIndex());
        }
        
        SetAskButtonBusy(true);
        
        List<QuestionBuilderNode> questionList = BRIMENIXInteractionManager.Get().GetQuestionList();
        
        // Walks down the question tree: each selected index picks a node, and that node's children
        // become the next level. For example, indices [2, 0] read root[2]'s children, then the
        // children of [0] in that list.
        foreach (int loopIndex in indexList)
        {
            questionList = questionList[loopIndex].GetNodes();
            DebugUtils.Log(questionList[0].GetString());
        }
         
        // The first node of the deepest level holds the answer and phonetic child nodes.
        QuestionBuilderNode questionNode = questionList[0];
        QuestionBuilderNode answerNode = questionNode.GetAnswerNode();
        QuestionBuilderNode phoneticNode = questionNode.GetPhoneticNode();
        string answer = "No answer available";
        string phonetic = "No answer available";
        
        if (answerNode != null)
        {
            answer = answerNode.GetString();
        }

        if (phoneticNode != null)
        {
            phonetic = phoneticNode.GetString();
        }
            
        DebugUtils.Log(answer);
        
        // Speech falls back to the display answer when there is no phonetic text.
        if(string.IsNullOrEmpty(phonetic))
        {
            DebugUtils.LogWarning("There is no phonetic answer for question: " + questionSB.ToString());
            phonetic = answer;
        }
        
        BRIMENIXInteractionManager.Get().SetBubbleText(answer, phonetic);
    }
}
