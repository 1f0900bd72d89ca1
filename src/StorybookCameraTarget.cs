using UnityEngine;

/// <summary>
/// Holds the head and tail points that storybook shots frame.
/// </summary>
public class StorybookCameraTarget : CalletorBehaviour 
{
	public	Transform HeadTarget;
	public  Transform TailTarget;
	// Use this for initialization
	void 	Start () 
	{

	}
	
	// Update is called once per frame
	void 	Update () 
	{
		
	}
}
