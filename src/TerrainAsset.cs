using System;

/// <summary>
/// Plain record read from the TerrainAssets XML; field names must match the file.
/// </summary>
[Serializable]
public class TerrainAsset
{
	public string objName;

	public string UI_name;

	public string classification1;

	public string classification2;

	public string classification3;
}
