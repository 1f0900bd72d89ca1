/*
 * Wraps a list of DinoDecalTexturesInfo entries, set by constructor or property; the parameterless
 * constructor leaves it null.
 */
using UnityEngine;
using System.Collections.Generic;

public class DecalTexturesInfo
{
	public DecalTexturesInfo()
	{ }

	public DecalTexturesInfo(List<DinoDecalTexturesInfo> decalTexturesInfo)
	{
		DinoDecalTextures = decalTexturesInfo;
	}

	public List<DinoDecalTexturesInfo> DinoDecalTextures { get; set; }
}
