/*
 * Holds a message's text, with page start indices and display times.
 */
using UnityEngine;
using System.Collections.Generic;

public class BubbleMessage
{
	public string Text;
	public List<int> PagesStartIndices;
	public List<float> PagesDisplayTimes;

	public BubbleMessage()
	{
	}
}
