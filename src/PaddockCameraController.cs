/*
 * Places the camera once at offset (3, 1, 2) from the player, looking half a unit above it. Update
 * only records the position, so the camera stays put while the player moves.
 */
using UnityEngine;

[System.Serializable]
public class PaddockCameraController : CameraParameters
{
	private Vector3 offset		= new Vector3 (3, 1, 2);
	private Vector3 lookAtOffset= new Vector3 (0, 0.5f, 0);
	
	// Intialise Camera Paramters
	public void Initialise( Camera camera, GameObject player )
	{
		m_camera						= camera;
		m_camera.transform.position		= player.transform.position+offset;
		m_camera.transform.LookAt(player.transform.position+lookAtOffset);
	}
	
	public override void Update()
	{
		// First update my last position
		base.Update();
	}
}
