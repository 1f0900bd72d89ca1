// Stand-in for the Standard Assets Vignetting image effect: the game calls OnRenderImage itself; nothing is drawn. See README.
using UnityEngine;

public class Vignetting : MonoBehaviour
{
	public void OnRenderImage(RenderTexture source, RenderTexture destination)
	{
	}
}
