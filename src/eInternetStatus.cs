/// <summary>
/// What InternetMonitor last found; UNKNOWN until its first check.
/// </summary>
public enum eInternetStatus
{
	INTERNET_UNKNOWN,
	INTERNET_UP,
	INTERNET_DOWN
}
