/*
 * Event data for a word about to be spoken: position, length and text.
 */
using System;

public class AcapelaWillSpeakWordEventArgs : EventArgs
{
    public int Location;
	public int Length;
	public string Word;
	
	public AcapelaWillSpeakWordEventArgs()
	{
		Location = 0;
		Length = 0;
		Word = null;
	}
}
