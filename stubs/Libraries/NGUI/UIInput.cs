// Stand-in for NGUI's UIInput: keeps the typed value and shows it, or the default text, on its label; a change of
// value calls the handlers wired to onChange, as NGUI's input does. See README.
using System.Collections.Generic;
using UnityEngine;

public class UIInput : MonoBehaviour
{
	public UILabel label;
	public List<EventDelegate> onChange = new List<EventDelegate>();
	string mValue = "";
	string mDefaultText = "";

	public string value
	{
		get { return mValue; }
		set
		{
			string changed = value ?? "";
			bool isChange = changed != mValue;
			mValue = changed;
			UpdateLabel();
			if (isChange)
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

	void UpdateLabel()
	{
		if (label != null)
		{
			label.text = mValue.Length > 0 ? mValue : mDefaultText;
		}
	}
}
