/*
 * Plain data holder pairing a material with a shader, with no behaviour.
 */
using UnityEngine;

public class FadeMaterial
{
	public Shader mOriginalShader;
	public Material mMaterial;
}
