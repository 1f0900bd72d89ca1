using System.IO;

/// <summary>
/// Joins path parts with forward slashes on every platform.
/// </summary>
public static class CalletorPath
{
	public static string Combine(string path1, string path2)
	{
		return Path.Combine(path1, path2).Replace('\\', '/');
	}
}
