// Stand-in for NGUI's UIWidget: keeps the size, depth and colour the game sets; drawing is the renderer's. See README.
using UnityEngine;

public class UIWidget : MonoBehaviour
{
	public Color color = Color.white;
	public int width = 100;
	public int height = 100;
	public int depth;

	public float alpha
	{
		get { return color.a; }
		set { color.a = value; }
	}

	// NGUI rebuilds the geometry here; nothing is drawn in the stand-in.
	public void SetDirty()
	{
	}
}
