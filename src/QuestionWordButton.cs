/*
 * On click, puts this element's word into the selected question slot, using the UIKAIWordHandler
 * cached in Awake.
 */
using UnityEngine;

public class QuestionWordButton : CalletorBehaviour
{
    private UIKAIWordHandler wordHandler;
    protected override void Awake()
    {
        base.Awake();
        wordHandler = GetComponent<UIKAIWordHandler>();
    }

    void Start()
    {

    }

    void Update()
    {

    }

    void OnClick()
    {
        wordHandler.ReplaceBRIMENIXWordUI();
    }
}
