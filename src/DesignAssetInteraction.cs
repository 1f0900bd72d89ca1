/*
 * Serializable interaction record: in-game flag, a count, object name, interaction type and five
 * classification strings.
 */
using UnityEngine;

[System.Serializable]
public class DesignAssetInteraction 
{
	public bool InGame;
	public int howmany;
	public string objname;
	public string InteractionType;
	public string Classification1;
	public string Classification2;
	public string Classification3;
	public string Classification4;
	public string Classification5;
}
