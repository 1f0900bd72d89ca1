// Stand-in for NGUI's UIStretch: keeps the container; a run-once stretch switches itself off after its first frame. See README.
using UnityEngine;

public class UIStretch : MonoBehaviour
{
	public GameObject container;
	public bool runOnlyOnce = true;

	void Update()
	{
		if (runOnlyOnce)
		{
			enabled = false;
		}
	}
}
