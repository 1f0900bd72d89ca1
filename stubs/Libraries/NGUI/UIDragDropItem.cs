// Stand-in for NGUI's UIDragDropItem: the drop hook a derived item overrides. See README.
using UnityEngine;

public class UIDragDropItem : MonoBehaviour
{
	// NGUI puts the dragged item back here; the stand-in lifts nothing while dragging, so there is nothing to put back.
	protected virtual void OnDragDropRelease(GameObject surface)
	{
	}
}
