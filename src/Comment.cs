/*
 * Component that only holds an editable text message on a GameObject.
 */
using UnityEngine;

public class Comment : MonoBehaviour
{
    public string Message;
}
