using UnityEngine;

public class HideGUIElement : CalletorBehaviour 
{
	// Use this for initialization
	void Start () 
	{
	}
	
	// Update is called once per frame
	void Update () 
	{
		// Outside development builds this object is switched off on its first frame.
		if ( !Debug.isDebugBuild )
		{
			gameObject.SetActive( false );
		}
	}
}
