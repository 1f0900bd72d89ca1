/*
 * Fades every material under this object by tweening an alpha value with iTween. iTween calls
 * UpdateFadeOut by name on each step and OnFadeOutComplete when it finishes.
 */
using UnityEngine;

public class Fader : CalletorBehaviour
{
	// Use this for initialization
	void Start()
	{

	}

	// Update is called once per frame
	void Update()
	{

	}

	public void Fade(float from, float to, float time)
	{
		iTween.ValueTo(gameObject,
			iTween.Hash("from", from,
				"to", to,
				"time", time,
				"onupdate", "UpdateFadeOut",
				"oncomplete", "OnFadeOutComplete"));
	}

	public void Fade(float from, float to, float time, string easetype)
	{
		iTween.ValueTo(gameObject,
			iTween.Hash("from", from,
				"to", to,
				"time", time,
				"easetype", easetype,
				"onupdate", "UpdateFadeOut",
				"oncomplete", "OnFadeOutComplete"));
	}

	public void UpdateFadeOut(float f)
	{
		// Renderers are looked up again on every step, so children added during a fade are faded
		// too, and only the alpha channel changes.
		MeshRenderer[] mrs = gameObject.GetComponentsInChildren<MeshRenderer>();
		if (mrs.Length > 0)
		{
			foreach (MeshRenderer mr in mrs)
			{
				foreach (Material mat in mr.materials)
				{
					Color c = mat.color;
					c.a = f;
					mat.color = c;
				}
			}
		}
	}

	public void OnFadeOutComplete()
	{
		DebugUtils.Log("Fader Completed");
	}
}
