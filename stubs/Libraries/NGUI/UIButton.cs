// Stand-in for NGUI's UIButton: enabling follows the collider, and a click runs the onClick callbacks, as in NGUI. See README.
using System.Collections.Generic;
using UnityEngine;

public class UIButton : MonoBehaviour
{
	// What the scene wires to the button's click.
	public List<EventDelegate> onClick = new List<EventDelegate>();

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

	// The click NGUI sends the object under the finger; a disabled button ignores it.
	void OnClick()
	{
		if (isEnabled)
		{
			EventDelegate.Execute(onClick);
		}
	}
}
