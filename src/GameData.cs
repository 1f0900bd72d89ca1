/// <summary>
/// Root of the save file that GameManager reads and writes as XML.
/// </summary>
public class GameData
{
	/// <summary>
	/// Version of the game that first created this save.
	/// </summary>
	public string VersionNumber;

	/// <summary>
	/// Sets the first-run values of a new save.
	/// </summary>
	public void Initialise()
	{
		VersionNumber = ApplicationSpecific.VersionNumber;
	}
}
