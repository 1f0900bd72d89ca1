/// <summary>
/// Serializable dinosaur record: object name, names and descriptions for two age bands, era, period
/// and four classification strings.
/// </summary>
[System.Serializable]
public class DinosaurAsset
{
	public string objName;
	public string kids4_to5name;
	public string kids4_to_5description;
	public string kids6to7name;
	public string kids6_to_7description;
	public string era;
	public string period;
	public string classification1;
	public string classification2;
	public string classification3;
	public string classification4;
}
