// Stand-in for NGUI's UIDragDropItem: a drag's end drops the item on what lies under the finger. See README.
using UnityEngine;

public class UIDragDropItem : MonoBehaviour
{
	// NGUI's event camera sends this when the finger lifts; the surface is the object under the finger, as the main
	// camera sees it (none when nothing is there).
	protected virtual void OnDragEnd()
	{
		RaycastHit hit;
		Camera eye = Camera.main;
		OnDragDropRelease(eye != null && Physics.Raycast(eye.ScreenPointToRay(Input.mousePosition), out hit) ? hit.collider.gameObject : null);
	}

	// NGUI puts the dragged item back here; the stand-in lifts nothing while dragging, so there is nothing to put back.
	protected virtual void OnDragDropRelease(GameObject surface)
	{
	}
}
