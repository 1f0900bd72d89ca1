// Stand-in for NGUI's UITexture: keeps the texture; drawing is the renderer's. See README.
using UnityEngine;

public class UITexture : UIBasicSprite
{
	public Texture mainTexture;
}
