/*
 * Fills the candidate scroll panel for one slot type. Populate clears the old items, builds the
 * word list with ConcatenateWords, instantiates the Resources prefab once per word, gives each
 * instance its word, and then has the grid lay them out.
 */
using System.Collections.Generic;
using UnityEngine;

public class UIKAIScrollPanelHandler : UIScrollPanelHandler
{
    protected override void Awake()
    {
        base.Awake();
        // Loaded once in Awake; Populate depends on it being found.
        _prefab = Resources.Load(@"BRIMENIX/BRIMENIXQuestionElement");

        DebugUtils.AssertMessage(_prefab != null, "UIKAIScrollPanelHandler.Populate - Prefab is null");
    }

    public void Populate(QuestionWordsHandler.QuestionWordType questionType)
    {
        ResetScrollPanel();

        List<BRIMENIXWord> words = ConcatenateWords(questionType);

        foreach (BRIMENIXWord word in words)
        {
            GameObject questionMarkItem = (GameObject)Instantiate(_prefab);
            // Re-parents the item and resets its local position and scale so the grid's Reposition
            // starts from a known origin and unit size.
            questionMarkItem.transform.parent = transform;
            questionMarkItem.transform.localPosition = Vector3.zero;
            questionMarkItem.transform.localScale = new Vector3(1, 1, 1);

            UIKAIWordHandler wordHandler = questionMarkItem.GetComponent<UIKAIWordHandler>();
            wordHandler.ReplaceQuestionByName(word);
        }

        // Called once after all items are added so the layout covers every new item.
        _gridContent.Reposition();
    }

    List<BRIMENIXWord> ConcatenateWords(QuestionWordsHandler.QuestionWordType questionType)
    {
        List<BRIMENIXWord> words = new List<BRIMENIXWord>();

        // First gives auxiliary verbs and Second gives subjects; every other value, None included,
        // gives subjects followed by verbs/adjectives. AddRange is harmless because each lookup
        // returns a new list.
        switch (questionType)
        {
            case QuestionWordsHandler.QuestionWordType.First:
                words = BRIMENIXWordManager.Get.GetBRIMENIXWordListByType(BRIMENIXWordManager.BRIMENIXWordType.Auxiliary_Verbs);
                break;
            case QuestionWordsHandler.QuestionWordType.Second:
                words = BRIMENIXWordManager.Get.GetBRIMENIXWordListByType(BRIMENIXWordManager.BRIMENIXWordType.Subjects);
                break;
            default:
                words = BRIMENIXWordManager.Get.GetBRIMENIXWordListByType(BRIMENIXWordManager.BRIMENIXWordType.Subjects);
                words.AddRange(BRIMENIXWordManager.Get.GetBRIMENIXWordListByType(BRIMENIXWordManager.BRIMENIXWordType.Verbs_Adjectives));
                break;
        }
        return words;
    }
}
