// Stand-in for NGUI's NGUIText: measures and wraps text with fixed glyphs fontSize/2 wide and fontSize high. See README.
using System;
using System.Collections.Generic;
using System.Text.RegularExpressions;
using UnityEngine;

public static class NGUIText
{
	public static int fontSize = 16;
	public static int rectWidth = 1000000;
	public static int rectHeight = 1000000;
	public static int maxLines;
	static readonly Regex sColourTags = new Regex(@"\[(?:[0-9a-fA-F]{6}|[0-9a-fA-F]{8}|-)\]");

	// The widest line times the glyph width, by the line count times the line height.
	public static Vector2 CalculatePrintedSize(string text)
	{
		if (string.IsNullOrEmpty(text))
		{
			return new Vector2(0f, 0f);
		}
		string[] lines = text.Split('\n');
		int widest = 0;
		foreach (string line in lines)
		{
			widest = Math.Max(widest, Visible(line));
		}
		return new Vector2(widest * fontSize * 0.5f, lines.Length * fontSize);
	}

	// Breaks text at spaces (and inside words longer than a line) into lines of rectWidth, keeping at most
	// maxLines (when set) lines that fit in rectHeight; finalText holds the lines that fit.
	internal static bool WrapText(string text, out string finalText)
	{
		int perLine = Math.Max(1, (int)(rectWidth / (fontSize * 0.5f) + 0.01f));
		int maxLineCount = Math.Min(maxLines > 0 ? maxLines : 1000000, (int)(rectHeight / (float)fontSize + 0.01f));
		List<string> lines = new List<string>();
		foreach (string paragraph in (text ?? "").Split('\n'))
		{
			string line = null;
			foreach (string word in paragraph.Split(' '))
			{
				string next = line == null ? word : line + " " + word;
				if (line != null && Visible(next) > perLine)
				{
					lines.Add(line);
					next = word;
				}
				while (next.Length > perLine && Visible(next) > perLine)
				{
					lines.Add(next.Substring(0, perLine));
					next = next.Substring(perLine);
				}
				line = next;
			}
			lines.Add(line);
		}
		finalText = string.Join("\n", lines.GetRange(0, Math.Min(lines.Count, maxLineCount)));
		return lines.Count <= maxLineCount;
	}

	// Printed characters of a line: colour tags such as [ff0000], [00000000] and [-] take no room.
	static int Visible(string line)
	{
		return sColourTags.Replace(line, "").Length;
	}
}
