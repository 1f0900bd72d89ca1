/// <summary>
/// Holds one static Execute method whose body does nothing.
/// </summary>
public class VersionNumberUpdater
{

	public static void Execute ()
	{
	}
	
}
