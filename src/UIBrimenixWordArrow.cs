/*
 * Arrow button that moves the question-slot selection: Left selects the previous slot and Right
 * the next, with QuestionWordsHandler wrapping at both ends.
 */
using UnityEngine;

public class UIBrimenixWordArrow : CalletorBehaviour
{
    public enum ArrowType
    {
        None = 0,
        Right,
        Left,
    }

    public ArrowType CurrentArrowType;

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
        switch (CurrentArrowType)
        {
            case ArrowType.Left:
                QuestionWordsHandler.Get.SelectPreviousBRIMENIXWord();
                break;

            case ArrowType.Right:
                QuestionWordsHandler.Get.SelectNextBRIMENIXWord();
                break;

            // None only logs an error, so CurrentArrowType has to be set to Left or Right.
            default:
                DebugUtils.LogError("default case is not handled");
                break;
        }
    }
}
