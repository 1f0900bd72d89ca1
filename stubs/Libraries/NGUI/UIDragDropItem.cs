// Stand-in for NGUI's UIDragDropItem: a drag's end drops the item on what lies under the finger. See README.
using UnityEngine;

public class UIDragDropItem : MonoBehaviour
{
	// NGUI's event camera sends this when the finger lifts; the surface is the object under the finger that an event
	// camera takes events from (UICamera.hoveredObject), none when there is no such object.
	protected virtual void OnDragEnd()
	{
		OnDragDropRelease(UICamera.hoveredObject);
	}

	// NGUI puts the dragged item back here; the stand-in lifts nothing while dragging, so there is nothing to put back.
	protected virtual void OnDragDropRelease(GameObject surface)
	{
	}
}
