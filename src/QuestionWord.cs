/*
 * MonoBehaviour with empty Start and Update; it holds no state.
 */
using UnityEngine;

public class QuestionWord : MonoBehaviour
{
    #region Monobehaviour Methods
    void Start()
    {
    }

    void Update()
    {
    }
    #endregion
}
