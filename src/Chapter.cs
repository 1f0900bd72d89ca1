/*
 * Serializable record of a chapter's index, titles, descriptions, per-chapter counts and start,
 * win and lose captions, with no behavior of its own.
 */
using UnityEngine;

[System.Serializable]
public class Chapter
{
	public int   		index;
	public string       objName;
	public string       chapterTitle;
	public string       shortTitle;
	public string		description;
	public string		pointedDescription;
	/// <summary>
	/// These four counts are plain ints that nothing here bounds or checks.
	/// </summary>
	public int 			actionCount;
	public int 			dinoCount;
	public int 			bugCount;
	public int 			gpsCount;
	public string 		startCaption;
	public string 		winCaption;
	public string		loseCaption;
}
