/*
 * Plain data record marked Serializable, so Unity can store its public fields. It holds a count,
 * an interaction type and seven classification strings, with no logic.
 */
using UnityEngine;

[System.Serializable]
public class ActionAsset
{
	public int      howMany;
	public string   interactiontype;
	/// <summary>
	/// The seven classifications are separate fields rather than an array.
	/// </summary>
	public string   classification1;
	public string   classification2;
	public string   classification3;
	public string   classification4;
	public string   classification5;
	public string   classification6;
	public string   classification7;
}
