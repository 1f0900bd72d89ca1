/*
 * Manages the question slots: the UIKAIWordHandler children found in Awake, in hierarchy order. It
 * tracks one selected slot, which arrows move with wraparound. Each selection change highlights
 * that slot and refills the scroll panel with candidates for its CurrentQuestionWordType. Choosing
 * a candidate writes its word into the selected slot, and QueryBRIMENIX joins the slot words into
 * one question for BRIMENIXInteractionManager.
 */
using System.Collections.Generic;
using UnityEngine;

public class QuestionWordsHandler : CalletorBehaviour
{
    /// <summary>
    /// Each slot's CurrentQuestionWordType chooses its candidate list in
    /// UIKAIScrollPanelHandler.ConcatenateWords.
    /// </summary>
    public enum QuestionWordType
    {
        None = 0,
        First,
        Second,
        Third,
        Fourth,
        Fith,
    }

    /// <summary>
    /// Holds the selected slot's handler object, not an index; it is null until Start.
    /// </summary>
    UIKAIWordHandler _currentBRIMENIXWordIndex;
    private static QuestionWordsHandler mInstance = null;
    public static QuestionWordsHandler Get
    {
        get { return mInstance; }
    }

    List<UIKAIWordHandler> _UIBrimenixWords = new List<UIKAIWordHandler>();

    public UIKAIScrollPanelHandler UIKAIScrollPanelHandler;

    #region Monobehaviour Methods
    protected override void Awake()
    {
        base.Awake();
        mInstance = this;

        // Hierarchy order sets both the word order of the question and the order the arrows move
        // through.
        UIKAIWordHandler[] questionWords = GetComponentsInChildren<UIKAIWordHandler>();
        foreach (UIKAIWordHandler word in questionWords)
        {
            _UIBrimenixWords.Add(word);
        }
    }

    void Start()
    {
        foreach (UIKAIWordHandler word in _UIBrimenixWords)
        {
            // Every slot starts empty, and the first slot becomes selected.
            word.Initialise();

            if (_currentBRIMENIXWordIndex == null)
            {
                _currentBRIMENIXWordIndex = word;
            }
        }

        // Needs at least one slot; with none, the selection stays null.
        UpdateSelectionBRIMENIXWordUI();
    }

    void Update()
    {

    }
    #endregion

    public void QueryBRIMENIX()
    {
        string question = string.Empty;   

        foreach (UIKAIWordHandler word in _UIBrimenixWords)
        {
            // Empty slots are skipped and the rest are joined by single spaces; "Can", empty,
            // "fish" gives "Can fish".
            if (word.Word == null) continue;

            if(!string.IsNullOrEmpty(question))
            {
                question += " ";
            }

            question += word.Word.Word;
        }

        BRIMENIXInteractionManager.Get().AskBRIMENIX(question);
    }

    public void SelectNextBRIMENIXWord()
    {
        for (int wordIndex = 0; wordIndex < _UIBrimenixWords.Count; wordIndex++)
        {
            if (_currentBRIMENIXWordIndex != _UIBrimenixWords[wordIndex]) continue;

            int nextWordIndex = wordIndex + 1;
            // Past the last slot wraps to the first; with three slots, index 2 goes to 0. If the
            // selection is not in the list it stays put, but the UI still refreshes.
            if (nextWordIndex >= _UIBrimenixWords.Count)
            {
                nextWordIndex = 0;
                _currentBRIMENIXWordIndex = _UIBrimenixWords[nextWordIndex];
                break;
            }

            _currentBRIMENIXWordIndex = _UIBrimenixWords[nextWordIndex];
            break;
        }

        UpdateSelectionBRIMENIXWordUI();
    }

    public void SelectPreviousBRIMENIXWord()
    {
        for (int wordIndex = 0; wordIndex < _UIBrimenixWords.Count; wordIndex++)
        {
            if (_currentBRIMENIXWordIndex != _UIBrimenixWords[wordIndex]) continue;

            int nextWordIndex = wordIndex - 1;
            // Before the first slot wraps to the last.
            if (nextWordIndex < 0)
            {
                nextWordIndex = _UIBrimenixWords.Count - 1;
                _currentBRIMENIXWordIndex = _UIBrimenixWords[nextWordIndex];
                break;
            }

            _currentBRIMENIXWordIndex = _UIBrimenixWords[nextWordIndex];
            break;
        }

        UpdateSelectionBRIMENIXWordUI();
    }

    public void ReplaceBRIMENIXWordUI(BRIMENIXWord word)
    {
        // Requires a selection, which exists only after Start.
        _currentBRIMENIXWordIndex.ReplaceQuestionByName(word);
    }

    private void UpdateSelectionBRIMENIXWordUI()
    {
        foreach (UIKAIWordHandler word in _UIBrimenixWords)
        {
            if (word == _currentBRIMENIXWordIndex)
            {
                word.Select(true);
            }
            else
            {
                word.Select(false);
            }
        }

        UIKAIScrollPanelHandler.Populate(_currentBRIMENIXWordIndex.CurrentQuestionWordType);
    }
}
