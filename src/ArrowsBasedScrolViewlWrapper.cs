using UnityEngine;
using System.Collections.Generic;

/// <summary>
/// Wraps an endless NGUI scroll list (UIWrapContent centred by UICenterOnChild) with left/right
/// arrow buttons; the arrows' UIButton OnClick calls OnClickPrevious/OnClickNext.
/// </summary>
public class ArrowsBasedScrolViewlWrapper : CalletorBehaviour
{
	public UIWrapContent WrapContent;
	public UICenterOnChild CenterOnChild;

	/// <summary>
	/// Re-sorts the wrapped items after they were added or removed, as UIWrapContent does.
	/// </summary>
	public void SortBasedOnScrollMovement()
	{
		WrapContent.SortBasedOnScrollMovement();
	}

	public void OnClickPrevious()
	{
		CenterOnNeighbour(-1);
	}

	public void OnClickNext()
	{
		CenterOnNeighbour(1);
	}

	/// <summary>
	/// Centres the item beside the centred one, in list order (left to right, top to bottom),
	/// wrapping round at the ends.
	/// </summary>
	private void CenterOnNeighbour(int step)
	{
		GameObject centred = CenterOnChild.centeredObject;
		if (centred == null)
			return;

		List<Transform> items = new List<Transform>();
		foreach (Transform child in WrapContent.transform)
		{
			items.Add(child);
		}
		items.Sort((a, b) => (a.localPosition.x - a.localPosition.y).CompareTo(b.localPosition.x - b.localPosition.y));

		int index = items.IndexOf(centred.transform);
		if (index < 0)
			return;

		CenterOnChild.CenterOn(items[(index + step + items.Count) % items.Count]);
	}
}
