/// <summary>
/// Why a web call failed. The values are negative so that no server error id can be taken for
/// one of them; server ids that are not listed read as Unknown.
/// </summary>
public enum WebError
{
	Unknown = -1,
	Http = -2,
	Deserialisation = -3
}
