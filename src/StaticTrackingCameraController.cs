/*
 * Keeps the camera at a stored position and turns it toward the player on every Update. Initialise
 * stores the camera's current position, and SetParameters or SetCameraPos replace it.
 */
using UnityEngine;

[System.Serializable]
public class StaticTrackingCameraController : CameraParameters
{
	private Vector3			m_CameraPos = new Vector3();
	private Transform 		m_playerTransform;


	//-----------------------------------------------------------------------------
	// Camera Parameters Functions
	//-----------------------------------------------------------------------------	
	
	public void SetParameters(GameObject newParams)
	{
		// extract out the parameters
		m_CameraPos			= newParams.transform.position;
	}
	
	
	public void SetCameraPos(Vector3 newPos)
	{
		m_CameraPos = newPos;
	}
	
	public void SetCameraBlend(float newBlend)
	{
		//none
	}
	
	// Intialise Camera Paramters
	public void Initialise( Camera camera, GameObject player )
	{
		m_camera				= camera;
		m_CameraPos				= camera.transform.position;
		// player must not be null, or reading its transform throws.
		m_playerTransform		= player.transform;
	}
	
	public override void Update()
	{
		// First update my last position
		base.Update();
			
		// Tracking pauses while either the stored position or the player sits exactly at the world
		// origin.
		if ( m_CameraPos == Vector3.zero || m_playerTransform.position == Vector3.zero)
		{
			return;
		}	
		
		// LookAt runs before the move, so after the stored position changes, that frame's aim is
		// computed from the old camera position.
		m_camera.transform.LookAt(m_playerTransform.position);
		m_camera.transform.position	= m_CameraPos;
	}
}
