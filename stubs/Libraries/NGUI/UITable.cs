// Stand-in for NGUI's UITable: stacks the active children downwards, each by the height of its tallest widget. See README.
using System;
using UnityEngine;

public class UITable : MonoBehaviour
{
	public bool repositionNow;

	void Update()
	{
		if (repositionNow)
		{
			repositionNow = false;
			Reposition();
		}
	}

	public void Reposition()
	{
		float y = 0f;
		for (int i = 0; i < transform.childCount; ++i)
		{
			Transform t = transform.GetChild(i);
			if (!t.gameObject.activeSelf)
			{
				continue;
			}
			t.localPosition = new Vector3(0f, -y, t.localPosition.z);
			int size = 0;
			foreach (UIWidget w in t.GetComponentsInChildren<UIWidget>())
			{
				size = Math.Max(size, w.height);
			}
			y += size;
		}
	}
}
