// Stand-in for NGUI's UILabel: keeps the text and wraps or sizes it by fixed-width glyphs (NGUIText); drawing is the renderer's. See README.
using System;
using UnityEngine;

public class UILabel : UIWidget
{
	public enum Overflow
	{
		ShrinkContent,
		ClampContent,
		ResizeFreely,
		ResizeHeight,
	}

	public Overflow overflowMethod = Overflow.ShrinkContent;
	public int fontSize = 16;
	public int maxLineCount;
	string mText = "";

	// A label that resizes freely takes the printed size of its new text at once, as in NGUI.
	public string text
	{
		get { return mText; }
		set
		{
			mText = value ?? "";
			if (overflowMethod == Overflow.ResizeFreely)
			{
				UpdateNGUIText();
				Vector2 size = NGUIText.CalculatePrintedSize(mText);
				width = (int)Math.Ceiling(size.x);
				height = (int)Math.Ceiling(size.y);
			}
		}
	}

	// Loads this label's settings into NGUIText for the measuring calls that follow.
	public void UpdateNGUIText()
	{
		bool free = overflowMethod == Overflow.ResizeFreely;
		NGUIText.fontSize = fontSize;
		NGUIText.rectWidth = free ? 1000000 : width;
		NGUIText.rectHeight = free || overflowMethod == Overflow.ResizeHeight ? 1000000 : height;
		NGUIText.maxLines = maxLineCount;
	}

	// Word-wraps text into this label's width and the given height; false when it does not all fit.
	public bool Wrap(string text, out string final, int height)
	{
		UpdateNGUIText();
		NGUIText.rectHeight = height;
		return NGUIText.WrapText(text, out final);
	}
}
