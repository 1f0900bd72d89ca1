using UnityEngine;

public class DinoAreaID : CalletorBehaviour 
{
    /// <summary>
    /// The dinosaur area this scene object is tagged with.
    /// </summary>
    public GameManager.DinoAreaID AreaID;

	void Start () 
	{
	
	}
	
	// Update is called once per frame
	void Update () 
	{
	
	}
}
