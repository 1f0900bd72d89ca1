// Stand-in for NGUI's UIToggle: keeps the checked state, which a click flips; as it starts, and at each change after
// that, it calls the handlers wired to onChange, and switching on a toggle of a group (other than 0) switches off the
// others of its group. See README.
using System.Collections.Generic;
using UnityEngine;

public class UIToggle : MonoBehaviour
{
	public int group;
	public List<EventDelegate> onChange = new List<EventDelegate>();
	bool mValue;
	bool mStarted;

	public bool value
	{
		get { return mValue; }
		set
		{
			if (mValue == value)
			{
				return;
			}
			mValue = value;
			if (value && group != 0)
			{
				foreach (UIToggle other in FindObjectsOfType<UIToggle>())
				{
					if (other != this && other.group == group)
					{
						other.value = false;
					}
				}
			}
			if (mStarted)
			{
				EventDelegate.Execute(onChange);
			}
		}
	}

	// NGUI's toggle sets its starting state as it starts, which reaches onChange once.
	void Start()
	{
		mStarted = true;
		EventDelegate.Execute(onChange);
	}

	// A click flips it, as NGUI's toggle does; one of a group is not switched off by a click (NGUI's optionCanBeNone).
	void OnClick()
	{
		if (enabled && (group == 0 || !value))
		{
			value = !value;
		}
	}

	// The game sends it by message (AdultSettings.ShowPINLockFromData) to show a saved state.
	void Set(bool state)
	{
		value = state;
	}
}
