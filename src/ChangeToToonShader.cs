/*
 * Switches skinned meshes in the scene between a toon outline shader and a bumped diffuse shader
 * each time OnClick fires. Awake looks up the three shaders by name, and Start caches the
 * renderers that exist at that moment. Each click flips mIsToon and swaps only the materials that
 * currently use the opposite shader.
 */
using UnityEngine;

public class ChangeToToonShader : CalletorBehaviour
{
	public enum ShaderType
	{
		None,
		Toon,
		NormalMap,
	}
	
	
	SkinnedMeshRenderer[] mSkinnedMeshRenderers;
	MeshRenderer[] mMeshRenderers;
	
	Shader mToonShader;
	Shader mNormalMapShader;
	Shader mSoftEdgeUnlit;
	
	/// <summary>
	/// Starts false, so the first click switches to toon.
	/// </summary>
	bool mIsToon;
	
	protected override void Awake()
	{
		base.Awake();
		
		mToonShader = Shader.Find("Toon/Lighted Outline");
		mNormalMapShader = Shader.Find("Bumped Diffuse");
		mSoftEdgeUnlit = Shader.Find("Transparent/Cutout/Soft Edge Unlit");
	}
	
	
	// Use this for initialization
	void Start ()
	{
		mMeshRenderers = FindObjectsOfType(typeof(MeshRenderer)) as MeshRenderer[];
		mSkinnedMeshRenderers = FindObjectsOfType(typeof(SkinnedMeshRenderer)) as SkinnedMeshRenderer[];
	}
	
	// Update is called once per frame
	void Update ()
	{
		
	}
	

	void OnClick()
	{
		
		mIsToon = !mIsToon;
		
		if (mIsToon)
		{
			
			SetShaderByType(ShaderType.Toon);
		
		}
		else
		{
			SetShaderByType(ShaderType.NormalMap);
		}
		
		
	}
	
	
	void SetShaderByType (ShaderType type)
	{
		switch (type)
		{
		case ShaderType.NormalMap:
			SetNormalMapShader();
			break;
		case ShaderType.Toon:
			SetToonNormalMap();
			break;
		}
	}
	
	void SetNormalMapShader()
	{
		
		foreach (SkinnedMeshRenderer renderer in mSkinnedMeshRenderers)
		{
			
			// Renderer.materials returns per-renderer material instances, so the swap changes only
			// these renderers and not shared material assets.
			foreach (Material material in renderer.materials)
			{
				
				// Materials that use any other shader are left as they are.
				if (material.shader != mToonShader) continue;
				
				material.shader = mNormalMapShader;
				
			}
		}
		
		
	}
	
	void SetToonNormalMap()
	{
		
		foreach (SkinnedMeshRenderer renderer in mSkinnedMeshRenderers)
		{
			
			foreach (Material material in renderer.materials)
			{
				
				if (material.shader != mNormalMapShader) continue;
				
				material.shader = mToonShader;
				
				material.SetFloat("_Outline", 0.002f);
				
			}
		}
		
	}
	
	
}
