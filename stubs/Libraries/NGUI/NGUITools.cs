// Stand-in for NGUI's NGUITools: the camera lookup the game uses. See README.
using UnityEngine;

public static class NGUITools
{
	// The first enabled camera whose object is on that layer, or null.
	public static Camera FindCameraForLayer(int layer)
	{
		foreach (Camera cam in Camera.allCameras)
		{
			if (cam != null && cam.gameObject.layer == layer)
			{
				return cam;
			}
		}
		return null;
	}
}
