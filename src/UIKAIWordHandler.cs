/*
 * Item that holds one word, used both for question slots and for panel candidates.
 * ReplaceQuestionByName shows the word's sprite and label, ResetQuestion clears it, and
 * ReplaceBRIMENIXWordUI copies this item's word into the selected slot.
 */
using UnityEngine;

public class UIKAIWordHandler : UIScrollPanelItemHandler
{
    public QuestionWordsHandler.QuestionWordType CurrentQuestionWordType;
    protected BRIMENIXWord _word;
    public BRIMENIXWord Word { get { return _word; } }

    protected override void Awake()
    {
        base.Awake();
    }

    public void Initialise()
    {
        ResetQuestion();
    }

    public void ReplaceQuestionByName(BRIMENIXWord word)
    {
        _word = word;
        SetSpriteEnable(true);
        // The sprite comes from SpriteName, while the label shows the spaced Word text.
        SetSprite(_word.SpriteName);
        SetLabel(word.Word);
    }

    public void ResetQuestion()
    {
        _word = null;
        SetSpriteEnable(false);
    }

    public void ReplaceBRIMENIXWordUI()
    {
        // An empty item only logs an error and changes no slot.
        if (_word == null)
        {
            DebugUtils.LogError("mWord can't be null");
            return;
        }


        QuestionWordsHandler.Get.ReplaceBRIMENIXWordUI(_word);
    }
}
