/*
 * Serializable award record: an in-game flag, names and descriptions for two age bands, and four
 * classification strings.
 */
using UnityEngine;

[System.Serializable]
public class DesignAssetAward 
{
	public bool inGame;
	public string kids4to5AwardName;
	public string kids4to5DarwinDescription;
	public string kids6to7AwardName;
	public string kids6to7DarwinDescription;
	public string classification1;
	public string classification2;
	public string classification3;
	public string classification4;
}
