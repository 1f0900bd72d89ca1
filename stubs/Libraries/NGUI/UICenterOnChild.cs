// Stand-in for NGUI's UICenterOnChild: moves this object along the scroll axis so a child sits at its parent's origin, at once. See README.
using UnityEngine;

public class UICenterOnChild : MonoBehaviour
{
	public SpringPanel.OnFinished onFinished;
	GameObject mCenteredObject;

	public GameObject centeredObject
	{
		get { return mCenteredObject; }
	}

	// Centres on the active child nearest the centre (the parent's origin).
	public void Recenter()
	{
		Transform closest = null;
		float best = float.MaxValue;
		for (int i = 0; i < transform.childCount; ++i)
		{
			Transform t = transform.GetChild(i);
			float distance = (transform.localPosition + t.localPosition).sqrMagnitude;
			if (t.gameObject.activeSelf && distance < best)
			{
				best = distance;
				closest = t;
			}
		}
		if (closest != null)
		{
			CenterOn(closest);
		}
	}

	// NGUI springs there over a few frames and then calls onFinished; the stand-in arrives at once.
	public void CenterOn(Transform target)
	{
		mCenteredObject = target.gameObject;
		Vector3 p = transform.localPosition;
		if (UIScrollView.IsHorizontal(this))
		{
			p.x = -target.localPosition.x;
		}
		else
		{
			p.y = -target.localPosition.y;
		}
		transform.localPosition = p;
		if (onFinished != null)
		{
			onFinished();
		}
	}
}
