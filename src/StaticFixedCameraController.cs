/*
 * Holds the camera at a stored position and rotation. SetParameters copies them from a
 * GameObject's transform, and SetCameraPos sets the position alone. While the stored position is
 * the zero vector, Update leaves the camera untouched. A point placed exactly at the world origin
 * is therefore never applied.
 */
using UnityEngine;

[System.Serializable]
public class StaticFixedCameraController : CameraParameters
{
	private Vector3			m_CameraPos = new Vector3();
	private Quaternion		m_CameraRotation = new Quaternion();

	//-----------------------------------------------------------------------------
	// Camera Parameters Functions
	//-----------------------------------------------------------------------------	
	
	public void SetParameters(GameObject newParams)
	{
		DebugUtils.LogMessage(MessageFilter.Fenmenix, "SetParameters StaticFixed");
		
		// extract out the parameters
		m_CameraPos			= newParams.transform.position;
		m_CameraRotation	= newParams.transform.rotation;
		
		DebugUtils.LogMessage( "pos: " + m_CameraPos + " rot: " + m_CameraRotation.eulerAngles );
	}
	
	
	public void SetCameraPos(Vector3 newPos)
	{
		m_CameraPos = newPos;
	}
	
	public void SetCameraTarget(Vector3 newTarget)
	{
		//none
	}
	
	public void SetCameraBlend(float newBlend)
	{
		//none
	}
	
	// Intialise Camera Paramters
	public void Initialise( Camera camera )
	{
		// Initialise sets no position, so the camera does not move until a position is supplied.
		m_camera				= camera;
	}
	
	public override void Update()
	{
		// First update my last position
		base.Update();
			
		if ( m_CameraPos == Vector3.zero )
		{
			return;
		}	
		
		m_camera.transform.position	= m_CameraPos;
		// Only SetParameters sets the rotation; SetCameraPos leaves the previously stored rotation
		// in place.
		m_camera.transform.rotation		= m_CameraRotation;
	}
}
