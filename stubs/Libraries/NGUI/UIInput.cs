// Stand-in for NGUI's UIInput: keeps the typed value and shows it, or the default text, on its label; as in NGUI, a
// change of value calls the handlers wired to onChange, and Submit (the keyboard's return) those wired to onSubmit.
// See README.
using System.Collections.Generic;
using UnityEngine;

public class UIInput : MonoBehaviour
{
	public UILabel label;
	public List<EventDelegate> onSubmit = new List<EventDelegate>();
	public List<EventDelegate> onChange = new List<EventDelegate>();
	string mValue = "";
	string mDefaultText = "";

	public string value
	{
		get { return mValue; }
		set
		{
			bool changed = mValue != (value ?? "");
			mValue = value ?? "";
			UpdateLabel();
			if (changed)
			{
				EventDelegate.Execute(onChange);
			}
		}
	}

	public string defaultText
	{
		get { return mDefaultText; }
		set { mDefaultText = value ?? ""; UpdateLabel(); }
	}

	public void Submit()
	{
		if (gameObject.activeInHierarchy)
		{
			EventDelegate.Execute(onSubmit);
		}
	}

	void UpdateLabel()
	{
		if (label != null)
		{
			label.text = mValue.Length > 0 ? mValue : mDefaultText;
		}
	}
}
