/*
 * Serializable data for one river mesh: names, description, two classifications.
 */
using System;

[Serializable]
public class RiverMeshAsset
{
    public string objName;

    public string UI_name;

    public string description;

    public string classification1;

    public string classification2;
}
