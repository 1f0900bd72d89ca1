/*
 * Marks a rail-camera point in the editor with a one-unit wire cube.
 */
using UnityEngine;

public class RailCameraControlPoint : CalletorBehaviour 
{

	public void OnDrawGizmos()
	{
		Gizmos.DrawWireCube(transform.position, Vector3.one);	
	}
}
