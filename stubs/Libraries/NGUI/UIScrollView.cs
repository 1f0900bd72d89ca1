// Stand-in for NGUI's UIScrollView: only its scroll axis, which UIWrapContent and UICenterOnChild lay out along. See README.
using UnityEngine;

public class UIScrollView : MonoBehaviour
{
	public enum Movement
	{
		Horizontal,
		Vertical,
	}

	public Movement movement = Movement.Horizontal;

	// True when the nearest scroll view above c (or none, NGUI's default) scrolls horizontally.
	internal static bool IsHorizontal(Component c)
	{
		UIScrollView view = c.GetComponentInParent<UIScrollView>();
		return view == null || view.movement == Movement.Horizontal;
	}
}
