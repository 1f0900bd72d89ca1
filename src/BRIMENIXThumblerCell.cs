using UnityEngine;

/// <summary>
/// One cell of a word column: a label and, in icon cells, the word's icon sprite. ListIndex is the
/// word's index in the column's node list (the empty "---" cell holds its cell position instead).
/// </summary>
public class BRIMENIXThumblerCell : CalletorBehaviour
{
	public UILabel Label;
	public UISprite Icon;
	public Color NormalColour = Color.white;
	public Color CentredColour = Color.yellow;

	public bool IsEmptyCell { get; set; }
	public int ListIndex { get; private set; }

	public void Initialize(string text, int index, BRIMENIXThumblerCellType type)
	{
		ListIndex = index;

		if (Label == null)
			Label = GetComponentInChildren<UILabel>();
		Label.text = text;

		// Only icon cells have an Icon; a word without one hides it.
		if (Icon != null)
		{
			// Question marks are stripped before the lookup, as the column does when it picks the
			// cell type.
			string iconName = IsEmptyCell ? string.Empty : BRIMENIXThumblerView.Get.GetIconFileName(text.Replace("?", string.Empty));
			bool showIcon = type == BRIMENIXThumblerCellType.IconAndText && iconName != string.Empty;
			Icon.gameObject.SetActive(showIcon);
			if (showIcon)
				Icon.spriteName = iconName;
		}
	}

	/// <summary>
	/// Highlights the label of the centred word.
	/// </summary>
	public void SetCellCenterd(bool centred)
	{
		Label.color = centred ? CentredColour : NormalColour;
	}
}
