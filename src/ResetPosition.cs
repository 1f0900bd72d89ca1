/*
 * Snaps the object's local position to a configurable value when it wakes.
 */
using UnityEngine;

public class ResetPosition : MonoBehaviour
{
	public Vector3 InitialPosition = Vector3.zero;
	void Awake()
	{
		transform.localPosition = InitialPosition;
	}
}
