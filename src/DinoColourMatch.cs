/*
 * Gives this object's body meshes the same materials as the player's first body mesh. This happens
 * whenever the object is enabled and the player's dinosaur type equals DinoType. Every child
 * SkinnedMeshRenderer whose name contains "body" receives a new array filled from the player's
 * materials.
 */
using UnityEngine;
using System.Collections.Generic;

public class DinoColourMatch : CalletorBehaviour
{
	public PlayerManager.DinosaurType DinoType;
    
    private bool mStarted = false;
	
	void Start () 
	{
        mStarted = true;
	}
	
	void OnEnable()
	{
        // Returns early when the object is enabled before PlayerManager exists.
        if (PlayerManager.Get() == null)
            return;
        
        DinoBehavior player = PlayerManager.Get().PlayerBehavior;

		if(player != null && player.DinosaurType == DinoType)
		{
			List<SkinnedMeshRenderer> bodyMeshList = player.GetBodyMeshList();
			if(bodyMeshList != null && bodyMeshList.Count > 0)
            {					
				DoColourMatch(bodyMeshList[0]);
            }
		}
	}
		
	void DoColourMatch(SkinnedMeshRenderer xRenderer)
	{		
		List<SkinnedMeshRenderer> renderers = new List<SkinnedMeshRenderer>();		
        SkinnedMeshRenderer[] componentList = gameObject.GetComponentsInChildren<SkinnedMeshRenderer>();
		
		foreach(SkinnedMeshRenderer mesh in componentList)
		{
			if(mesh != null && mesh.name.Contains("body")) 
				renderers.Add(mesh);
		}
		if(renderers.Count > 0)
			DebugUtils.Log("Colour Matching " + DinoType.ToString());
		
		foreach(SkinnedMeshRenderer renderer in renderers)
		{
			// A fresh array is built for each renderer because assigning materials replaces the
			// whole array at once.
			Material[] arGelb = new Material[xRenderer.materials.Length]; 
			
			for (int i = 0; i < xRenderer.materials.Length; i++)
			{
				arGelb[i] = xRenderer.materials[i];
			}
			renderer.materials = arGelb;
		}
	}	
}
