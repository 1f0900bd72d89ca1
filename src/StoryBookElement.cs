using System;
using System.Collections.Generic;

/// <summary>
/// Storybook entry read from the StoryBook XML files: the caption text, as lists of lines.
/// </summary>
[Serializable]
public class StoryBookElement
{
	public List<List<string>> storyText;
}
