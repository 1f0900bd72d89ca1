using UnityEngine;

/// <summary>
/// Added by RenderManager to every particle renderer: at the lowest quality level, which
/// RenderManager gives the weakest devices, the particles are not drawn.
/// </summary>
public class ParticleRendererHandler : CalletorBehaviour
{
	void Start()
	{
		if (QualitySettings.GetQualityLevel() > 0)
			return;

		DebugUtils.LogMessage(MessageFilter.Gfx, "ParticleRendererHandler: particles off at the lowest quality on " + name);
		GetComponent<ParticleSystemRenderer>().enabled = false;
	}
}
