/*
 * Drives one scrolling column of the question-builder tumbler. It turns a list of question nodes
 * into cells under CellRoot, inserts one empty "---" cell near the middle, and centres on that
 * cell. When the UICenterOnChild scroll settles, OnFinishCenterOn reports the choice to
 * BRIMENIXThumblerView. The view then hides later columns or fills the next column from the chosen
 * node's children, so columns cascade left to right. SetUpColumn must run before any cell work
 * because it creates the cell list and caches the UIWrapContent; Awake and Initialize both check
 * mIsColumnSetUp so it runs once.
 */
using System.Collections.Generic;
using UnityEngine;

public class BRIMENIXThumblerColumn : CalletorBehaviour
{
    /// <summary>
    /// Initialize sets this false and HideColum sets it true; the view stops reading columns at the
    /// first hidden one when building a question.
    /// </summary>
    public bool IsHidden{get;private set;}
    public GameObject CellRoot;
    public int ColumnIndex;
    
    private bool mIsColumnSetUp;
    private bool mIsInitialFocus;
    /// <summary>
    /// Nodes shown by the current cells; a real cell's ListIndex indexes into this list, and
    /// OnFinishCenterOn reads the chosen node's children from it.
    /// </summary>
    private List<QuestionBuilderNode> mActiveQuestionList;
    /// <summary>
    /// Cells in on-screen order, including the empty cell; after Initialize its count is one more
    /// than mActiveQuestionList.
    /// </summary>
    private List<BRIMENIXThumblerCell> mCurrentlyActiveList;
    private UIWrapContent mWrapper;
    private UICenterOnChild mCenterOnChild;

    protected override void Awake()
    {
        base.Awake();
        
        if(!mIsColumnSetUp)
        {
            SetUpColumn();
        }
        
        // Appends the column index, so log messages from FindCellTypeFromWords name the column;
        // for example "Column" with index 2 becomes "Column_2".
        gameObject.name = gameObject.name + "_" + ColumnIndex.ToString();
    }

    public void Initialize(List<QuestionBuilderNode> questionList)
    {
        // An empty list leaves the column exactly as it was, including IsHidden and its old cells.
        if(questionList.Count == 0)
            return;
        
        IsHidden = false;
        
        if(!mIsColumnSetUp)
           SetUpColumn();
        
        mActiveQuestionList = questionList;
        
        List<string> listOfQuestionWords = new List<string>();
        
        foreach(QuestionBuilderNode qBNode in questionList)
        {
            listOfQuestionWords.Add(qBNode.question);
        }
        
        // Icons are used only when every word has one, and the age-band check below can still
        // force text.
        BRIMENIXThumblerCellType newCellType = FindCellTypeFromWords(listOfQuestionWords);
        
        //Force adjust here for 6 -7 Age Band
        UserProfile brimeNixProfile = UserProfileManager.Get.FetchActiveProfile();
        if(brimeNixProfile != null && brimeNixProfile.GetAgeBand() == ProfileAgeBands.Age6to7)
          newCellType = BRIMENIXThumblerCellType.TextOnly;
        
        GameObject newCellBluePrint = BRIMENIXThumblerView.Get.WordOnlyCellBluePrint; // default
        
        mWrapper.SortBasedOnScrollMovement();
        switch(newCellType)
        {
            case BRIMENIXThumblerCellType.IconAndText:
                newCellBluePrint = BRIMENIXThumblerView.Get.IconAndTextCellBluePrint;
                // itemSize is the per-cell spacing UIWrapContent lays cells out with, so it must
                // match the chosen blueprint: 140 for icon cells and 90 for text cells.
                mWrapper.itemSize = 140;
            break;
            
            case BRIMENIXThumblerCellType.TextOnly:
                newCellBluePrint = BRIMENIXThumblerView.Get.WordOnlyCellBluePrint;
                mWrapper.itemSize = 90;
            break;
            
            default:
                // The blueprint stays on the word-only default set above, and itemSize keeps its
                // previous value.
                DebugUtils.LogError("Unknown BRIMENIXThumblerCellType type !");
            break;
        }
        
        mCenterOnChild = CellRoot.GetComponent<UICenterOnChild>();
        // Set again on every Initialize, because the view's CleanQuestionBuilder sets it to null
        // when the window closes.
        mCenterOnChild.onFinished = OnFinishCenterOn;
        
        mIsInitialFocus = true;
        
        foreach(BRIMENIXThumblerCell loopCell in mCurrentlyActiveList)
        {
            // DestroyImmediate removes old cells now rather than at frame end, so only the new
            // cells are under CellRoot at the next wrapper sort.
            DestroyImmediate(loopCell.gameObject);
        }
        
        Resources.UnloadUnusedAssets();
        
        mCurrentlyActiveList.Clear();
        
        CreateNewCells(questionList, newCellType, newCellBluePrint, mCurrentlyActiveList, CellRoot);
        
        mWrapper.SortBasedOnScrollMovement();
        
        // Uses the same formula CreateNewCells uses to place the empty cell, so this index lands
        // on it; for example, 3 questions give 4 cells, GetMiddleItemsIndex(4) = 2, and the index
        // is 1.
        int middleItemIndex = GetMiddleItemsIndex(listOfQuestionWords.Count+1)-1; //Don't need this list any more
        CellRoot.SetActive(true);
        // Centring calls OnFinishCenterOn when the scroll settles, and that call starts the
        // cascade to the next column.
        mCenterOnChild.CenterOn(mCurrentlyActiveList[middleItemIndex].transform);
    }

    public void CenterOnEmptyCell()
    {
      // Before any Initialize, or after HideColum, there is no cell to centre on.
      if (mCurrentlyActiveList == null || mCurrentlyActiveList.Count == 0)
          return;
      
      int count = mCurrentlyActiveList.Count;
      // The list already includes the empty cell, so its count equals the questionList.Count+1
      // used in CreateNewCells, and this finds the same index.
      int middleItemIndex = GetMiddleItemsIndex(count) - 1;
      mCenterOnChild.CenterOn(mCurrentlyActiveList[middleItemIndex].transform);
    }
    
    public void HideColum()
    {
        IsHidden = true;
        
        // A column hidden before it was set up gets an empty list, so later loops can iterate it;
        // this path does not touch the wrapper.
        if(mCurrentlyActiveList == null)
        {
            mCurrentlyActiveList = new List<BRIMENIXThumblerCell>();
            return;
        }
        
        foreach(BRIMENIXThumblerCell loopCell in mCurrentlyActiveList)
        {
            DestroyImmediate(loopCell.gameObject);
        }
        
        mCurrentlyActiveList.Clear();
        mWrapper.SortBasedOnScrollMovement();
    }
    
    /// <summary>
    /// Returns "" when no list has been shown or when the empty cell is centred; otherwise returns
    /// the question text of the centred cell's node.
    /// </summary>
    public string GetSelectedWord()
    {
        if(mActiveQuestionList == null)
            return string.Empty;
        
        BRIMENIXThumblerCell selectedCell = GetSelectedCell();
        
        if(selectedCell.IsEmptyCell)
            return string.Empty;
        
        
        return mActiveQuestionList[GetSelectedIndex()].question;
    }
    
    /// <summary>
    /// For real cells this is the position in mActiveQuestionList; for the empty cell, ListIndex is
    /// its own cell position instead.
    /// </summary>
    public int GetSelectedIndex()
    {
        BRIMENIXThumblerCell selectedCell = GetSelectedCell();
        return selectedCell.ListIndex;
    }
    
    //Private Methods
    
    private BRIMENIXThumblerCell GetSelectedCell()
    {
        UICenterOnChild center = CellRoot.GetComponent<UICenterOnChild>();
        // Requires UICenterOnChild to have a centred object whose GameObject carries a
        // BRIMENIXThumblerCell.
        return center.centeredObject.GetComponent<BRIMENIXThumblerCell>();
    }
    
    private static void CreateNewCells(List<QuestionBuilderNode> questionList,
        BRIMENIXThumblerCellType columnCellsType, GameObject bluePrintToUse, List<BRIMENIXThumblerCell> listToUse, GameObject rootToUse)
    {
        // Places the empty cell at index ceil((n+1)/2)-1 among n+1 cells: 1 question gives index
        // 0, and 4 questions give index 2, the exact centre of 5.
        int emptyIndex = GetMiddleItemsIndex(questionList.Count + 1)-1;
        // Advances only on real cells, so the question after the empty cell still gets the next
        // list index.
        int questionListIndex = 0;
        
        for(int loopCell = 0; loopCell < questionList.Count+1; loopCell++)
        {
            GameObject createdCellObject = Instantiate(bluePrintToUse) as GameObject;

            Transform cellTransform = createdCellObject.transform;
            // After reparenting, scale and rotation are reset, so every blueprint copy sits
            // upright at unit size under the root.
            cellTransform.parent = rootToUse.transform;
            cellTransform.localScale = Vector3.one;
            cellTransform.localRotation = Quaternion.identity;
            
            BRIMENIXThumblerCell createdCell = createdCellObject.GetComponent<BRIMENIXThumblerCell>();
            
            
            if(loopCell == emptyIndex)
            {
                createdCell.IsEmptyCell = true;
                // The empty cell is labelled "---" and keeps its cell position as its index;
                // GetSelectedWord detects it through IsEmptyCell.
                createdCell.Initialize("---", loopCell, columnCellsType);
            }
            else
            {
                createdCell.Initialize(questionList[questionListIndex].question, questionListIndex, columnCellsType);
                createdCell.SetCellCenterd(false);
                questionListIndex++;
            }
            
            listToUse.Add(createdCell);
        }
    }

    private BRIMENIXThumblerCellType FindCellTypeFromWords(List<string> listOfQuestionWords)
    {
        // Stops at the first word without an icon, so one missing icon makes the whole column
        // text-only.
        foreach(string loopWord in listOfQuestionWords)
        {
            // Question marks are removed before the lookup, and the view matches words
            // case-insensitively.
            string wordToCheck = loopWord.Replace("?",string.Empty);
            bool iconAvailable = BRIMENIXThumblerView.Get.IsIconAvailable(wordToCheck);
            if(!iconAvailable)
            {
                Debug.Log("Can Not Find icon for Word = '" + wordToCheck + "' in " + gameObject.name);
                return BRIMENIXThumblerCellType.TextOnly;
            }
        }
        
        return BRIMENIXThumblerCellType.IconAndText;
    }
    
    private void SetUpColumn()
    {
        mCurrentlyActiveList = new List<BRIMENIXThumblerCell>();
        mIsColumnSetUp = true;
        mWrapper = CellRoot.GetComponent<UIWrapContent>(); // Start is not called but
        mWrapper.SortBasedOnScrollMovement(); // run once so center on becomes active
    }
    
    private static int GetMiddleItemsIndex(int count)
    {
       // Rounds count/2 up: 4 gives 2 and 5 gives 3. Callers subtract 1 to get a zero-based index.
       return count / 2 + count % 2;
    }
    
    private void OnFinishCenterOn()
    {
        // Clears the highlight on every cell first, so only the newly centred cell, if it is real,
        // ends up highlighted.
        foreach(BRIMENIXThumblerCell loopCell in mCurrentlyActiveList)
        {
            loopCell.SetCellCenterd(false);
        }

        if(GetSelectedCell().IsEmptyCell)
        {
            // A centred empty cell means no word is chosen here, so the view disables asking and
            // hides the columns to the right.
            BRIMENIXThumblerView.Get.OnSelectEmptyCell(ColumnIndex);
        }
        else
        {
            GetSelectedCell().SetCellCenterd(true);
            // Passes the chosen node's children, so the view can fill the next column or, if they
            // hold a single empty string, enable the ask button.
            BRIMENIXThumblerView.Get.OnUpdateColumn(ColumnIndex, mActiveQuestionList[GetSelectedIndex()].GetNodes());
        }
    }
}
