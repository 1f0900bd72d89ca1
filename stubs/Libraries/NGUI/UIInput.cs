// Stand-in for NGUI's UIInput: keeps the typed value and shows it, or the default text, on its label. See README.
using UnityEngine;

public class UIInput : MonoBehaviour
{
	public UILabel label;
	string mValue = "";
	string mDefaultText = "";

	public string value
	{
		get { return mValue; }
		set { mValue = value ?? ""; UpdateLabel(); }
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
