/*
 * Clicking clears the word from the slot set in BrimenixWordHandler, hiding its sprite and label.
 */
using UnityEngine;

public class ResetBrimenixQuestionElement : CalletorBehaviour
{
    public UIKAIWordHandler BrimenixWordHandler;

    #region Monobehaviour Methods
    void Start()
    {
    }

    void Update()
    {
    }
    #endregion
    
    void OnClick()
    {
        BrimenixWordHandler.ResetQuestion();
    }
}
