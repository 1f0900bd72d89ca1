/*
 * Clicking this button asks the question assembled by QuestionWordsHandler.QueryBRIMENIX.
 */
using UnityEngine;

public class QuestionMarkButton : CalletorBehaviour
{
    protected override void Awake()
    {
        base.Awake();
    }

    void Start()
    {
    }

    void Update()
    {
    }

    void OnClick()
    {
        QuestionWordsHandler.Get.QueryBRIMENIX();
    }
}
