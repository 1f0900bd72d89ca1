/// <summary>
/// Serializable pickup record: in-game flag, count, key, names and descriptions for two age bands,
/// era, period and four classifications.
/// </summary>
[System.Serializable]
public class DesignAssetPickup 
{
	public bool inGame;
	public int howMany;
	public string key;
	public string kids4to5Name;
	public string kids4to5DarwinDescription;
	public string kids6to7Name;
	public string kids6to7DarwinDescription;
	public string era;
	public string period;
	public string classification1;
	public string classification2;
	public string classification3;
	public string classification4;
}
