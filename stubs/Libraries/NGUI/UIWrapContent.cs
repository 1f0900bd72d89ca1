// Stand-in for NGUI's UIWrapContent: sorts the children and lays them out itemSize apart along the scroll axis. See README.
using System;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;

public class UIWrapContent : MonoBehaviour
{
	public int itemSize = 100;

	// Keeps the children's current order along the axis (left to right, or top to bottom).
	public void SortBasedOnScrollMovement()
	{
		bool horizontal = UIScrollView.IsHorizontal(this);
		Layout(horizontal ? Children().OrderBy(t => t.localPosition.x) : Children().OrderByDescending(t => t.localPosition.y), horizontal);
	}

	public void SortAlphabetically()
	{
		Layout(Children().OrderBy(t => t.gameObject.name, StringComparer.CurrentCulture), UIScrollView.IsHorizontal(this));
	}

	IEnumerable<Transform> Children()
	{
		for (int i = 0; i < transform.childCount; ++i)
		{
			yield return transform.GetChild(i);
		}
	}

	void Layout(IEnumerable<Transform> sorted, bool horizontal)
	{
		int i = 0;
		foreach (Transform t in sorted.ToList())
		{
			t.localPosition = horizontal ? new Vector3(i * itemSize, 0f, 0f) : new Vector3(0f, -i * itemSize, 0f);
			++i;
		}
	}
}
