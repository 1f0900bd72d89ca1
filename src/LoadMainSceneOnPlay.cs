/*
 * Holds one inspector flag and passes Awake straight to its base class.
 */
using UnityEngine;

public class LoadMainSceneOnPlay : CalletorBehaviour
{
	public bool MoveInToMainScene = false;
    	
    protected override void Awake()
	{
        base.Awake();
    }
}
