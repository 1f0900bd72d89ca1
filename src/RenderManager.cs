/*
 * Rendering setup helpers: pick a quality level from the device model, set renderer-based culling
 * on animators and legacy animations and destroy those left unconfigured, and add a
 * ParticleRendererHandler to particle renderers that lack one.
 */
using UnityEngine;
using System;

public class RenderManager
{
	public RenderManager()
	{
	}
	
	public void Initialize()
	{
	}
	
	private void SetQualityLevel()
	{
		string deviceModel = SystemInfo.deviceModel;
		foreach (string deviceName in ApplicationSpecific.ZERO_QUALITY_DEVICES)
		{
			// Level 0 is set as soon as the model contains a listed name; each non-matching entry
			// before it sets level 1, and an empty list leaves the level unchanged.
			if (!deviceModel.Contains(deviceName))
			{
				QualitySettings.SetQualityLevel(1);
				continue;
			}

			QualitySettings.SetQualityLevel(0);
			break;
		}
	}
	
	private void InitializeAnimators()
	{
		Animator[] animators = UnityEngine.Object.FindObjectsOfType<Animator>();
		foreach (Animator animator in animators)
		{
			// Components on a GameObject that also has a Camera are left untouched.
			if (animator.camera != null)
			{
				continue;
			}

			// remove animators that are not configured properly
			if (animator.runtimeAnimatorController == null)
			{
				UnityEngine.Object.DestroyImmediate(animator);
				continue;
			}

			// BasedOnRenderers stops animating while the object's renderers are not visible.
			animator.cullingMode = AnimatorCullingMode.BasedOnRenderers;
		}
	}
	
	private void InitializeAnimations()
	{
		Animation[] animations = UnityEngine.Object.FindObjectsOfType<Animation>();		
		foreach(Animation anim in animations)
		{
			if (anim.camera != null)
			{
				continue;
			}

			// remove animations that are not configured properly
			if(anim.animation == null)
			{
				UnityEngine.Object.DestroyImmediate(anim);
				continue;
			}
			
			anim.cullingType = AnimationCullingType.BasedOnRenderers;
		}
	}
	
	private void InitializeParticleSystemRenderers()
	{
		ParticleSystemRenderer[] renderers = UnityEngine.Object.FindObjectsOfType<ParticleSystemRenderer>();
		foreach (ParticleSystemRenderer renderer in renderers)
		{
			ParticleRendererHandler psr = renderer.GetComponent<ParticleRendererHandler>();
			if (psr != null)
			{
				continue;
			}

			renderer.gameObject.AddComponent<ParticleRendererHandler>();
		}
	}
}
