/// <summary>
/// Event kinds, with eUndefined explicitly zero so it is the default value.
/// </summary>
public enum EVENT_TYPE
{
	eUndefined = 0,
	eRace,
	eChase
}
