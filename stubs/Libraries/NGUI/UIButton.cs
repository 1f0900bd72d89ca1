// Stand-in for NGUI's UIButton: enabling follows the collider, as in NGUI. See README.
using UnityEngine;

public class UIButton : MonoBehaviour
{
	// A button without a collider is switched on and off through the component itself.
	public bool isEnabled
	{
		get
		{
			Collider c = collider;
			return enabled && (c == null || c.enabled);
		}
		set
		{
			Collider c = collider;
			if (c != null)
			{
				c.enabled = value;
			}
			else
			{
				enabled = value;
			}
		}
	}
}
