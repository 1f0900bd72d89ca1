/*
 * Pairs a dino type name with its decal texture names; the empty constructor allows filling one
 * property at a time.
 */
using System.Collections.Generic;

public class DinoDecalTexturesInfo
{
    public DinoDecalTexturesInfo()
    {
    }

    public DinoDecalTexturesInfo(string dinoType, List<string> textureNames)
    {
        DinoType = dinoType;
        TextureNames = textureNames;
    }

    public string DinoType { get; set; }
    public List<string> TextureNames { get; set; }
}
