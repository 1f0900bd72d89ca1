// Stand-in for NGUI's UISlider: keeps the slider value (0..1); a change of value calls the handlers wired to
// onChange, as NGUI's slider does. See README.
using System.Collections.Generic;
using UnityEngine;

public class UISlider : MonoBehaviour
{
	public List<EventDelegate> onChange = new List<EventDelegate>();
	float mValue = 1f;

	public float value
	{
		get { return mValue; }
		set
		{
			if (mValue == value)
			{
				return;
			}
			mValue = value;
			EventDelegate.Execute(onChange);
		}
	}
}
