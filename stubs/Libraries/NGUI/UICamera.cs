// Stand-in for NGUI's UICamera: a camera that takes events, for the objects on its event layers. See README.
using System.Linq;
using UnityEngine;

public class UICamera : MonoBehaviour
{
	// The layers of the objects this camera sends events to.
	public int eventReceiverMask = -1;

	// The object under the finger: the nearest that an enabled event camera's ray meets on that camera's event layers,
	// the cameras drawn last asked first (none when nothing is there).
	public static GameObject hoveredObject
	{
		get
		{
			foreach (UICamera eye in FindObjectsOfType<UICamera>().Where(c => c.enabled && c.camera != null && c.camera.enabled).OrderByDescending(c => c.camera.depth))
			{
				RaycastHit hit;
				if (Physics.Raycast(eye.camera.ScreenPointToRay(Input.mousePosition), out hit, Mathf.Infinity, eye.eventReceiverMask))
				{
					return hit.collider.gameObject;
				}
			}
			return null;
		}
	}
}
