/*
 * Each frame, places this GUI element over the screen point of mControllerObj, mirrored
 * horizontally, while that object is active in the hierarchy. Its UISprite is shown at alpha 1
 * while the object is active and hidden at alpha 0 otherwise.
 */
using System;
using System.Diagnostics;
using UnityEngine;
using Debug = UnityEngine.Debug;
using Object = System.Object;
using Random = UnityEngine.Random;

public class ProjectControlHint : CalletorBehaviour 
{
	public GameObject mControllerObj;
	private int mLayerMask;
	
	void Start()
	{
		mLayerMask = 1 << LayerMask.NameToLayer("GUI");
	}

	void Update () 
	{
		if(mControllerObj.activeInHierarchy)
		{
			UISprite xSprite = GetComponent<UISprite>();
			if (xSprite != null)
			{
				Color xUpdatedColour = xSprite.color;
    			xUpdatedColour.a = 1.0f;
				xSprite.color = xUpdatedColour;
			}

			Vector2 xObjScreenPos 		= Camera.main.WorldToScreenPoint(mControllerObj.transform.position);

			//flip the x coords for a 180 deg transformation
			xObjScreenPos.x 			= Screen.width - xObjScreenPos.x;
			xObjScreenPos.x 			-= 0.5f;

			Vector3 xFinalScreenPos 	= (Vector3)xObjScreenPos;


			transform.position			= NGUITools.FindCameraForLayer(LayerMask.NameToLayer("GUI")).ScreenToWorldPoint(xFinalScreenPos);

		}
		else
		{
			UISprite xSprite = GetComponent<UISprite>();
			if (xSprite != null)
			{
				Color xUpdatedColour = xSprite.color;
				xUpdatedColour.a = 0.0f;
				xSprite.color = xUpdatedColour;
			}
		}
	}
}
