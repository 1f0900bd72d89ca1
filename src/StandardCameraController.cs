/*
 * Follows the player from behind at Distance, damping the yaw and, in axis-locked mode, snapping
 * it to the nearest multiple of 90 degrees. SetCameraPosMod and SetCameraTargetMod shift the
 * camera and its look point. Each Update places and aims the camera. When a layer-11 collider lies
 * between the look point and the camera, the camera moves onto it and the field of view widens.
 */
using UnityEngine;

[System.Serializable]
public class StandardCameraController : CameraParameters
{
	// Editor Specified Parameters
    public Vector3 CameraOffset = new Vector3(0.0f, 5.0f, -7.0f);
    /// <summary>
    /// Update places the camera from Distance and Height; CameraOffset only sets the starting
    /// position in Initialise.
    /// </summary>
    public float Distance = 10.0f;
    public float Height = 5.0f;
    public float HeightDamping = 2.0f;
	public float RotationDamping =3;
    public float TargetYOffset = 2;

	// Internal Variables
	Vector3 m_cameraLookAtPos;
	Transform m_playerTransform;
	
	// used to modify lookat position and height
	private Vector3 m_CameraPosMod = new Vector3();
	private Vector3 m_CameraTargetMod;
	
	//-----------------------------------------------------------------------------
	// Camera Parameters Functions
	//-----------------------------------------------------------------------------	
	
	public void SetParameters(GameObject newParams)
	{		
	}
	
	// Used to modify the camera distance from the target
	public void SetCameraPosMod(Vector3 newMod)
	{
		// Adds to the modifier, so repeated calls accumulate. Its y raises the wanted height, and
		// its x and z shift the final position.
		m_CameraPosMod+=newMod;
	}
	
	// Used to modify the camera look at position
	public void SetCameraTargetMod(Vector3 newMod)
	{
		// Replaces the modifier rather than adding to it; Update adds it to the look target.
		m_CameraTargetMod=newMod;
	}
	
	// Intialise Camera Paramters
	public void Initialise( Camera camera, GameObject player )
	{
		if ( player == null )
		{
			return;
		}
		
		m_camera				= camera;
		m_camera.transform.position	= player.transform.position + CameraOffset;
		m_cameraLookAtPos		= player.transform.position;
		m_camera.transform.LookAt(m_cameraLookAtPos);
		m_camera.fieldOfView	= 45f;
		m_playerTransform		= player.transform;
	}
	
	// Main Update Function
	public override void Update()
	{
		// First update my last position
		base.Update();

		if (!m_playerTransform)
			return;
		
		// Interplation Parameter
		float t = Time.deltaTime * 2.0f;
		// Clamped so a frame longer than half a second cannot push the field-of-view blend past
		// its target.
		if( t > 1.0f ) {t = 1.0f;}
		
		// Calculate the Wanted Parameters
		float wantedHeight = m_playerTransform.position.y + Height + m_CameraPosMod.y;
		float wantedRotationAngle = m_playerTransform.eulerAngles.y;
        float newRotationAngle;

		// ---------------------------------------------------------------
		if( CameraManager.Get().GetCameraMode() == CameraMode.StandardAxisLocked )
		{
            // In axis-locked mode a player yaw of 100 becomes 90 before damping.
            newRotationAngle = GetAxisSnapAngle(wantedRotationAngle);
        }
		else
			newRotationAngle = wantedRotationAngle;
		
		// ---------------------------------------------------------------
		
		wantedRotationAngle = newRotationAngle;

		// Calculate the damped parameters
        float currentRotationAngle = m_camera.transform.eulerAngles.y;
        float currentHeight = m_camera.transform.position.y;
			
        // Damp the rotation around the y-axis
	    currentRotationAngle = Mathf.LerpAngle (currentRotationAngle, wantedRotationAngle, RotationDamping*Time.deltaTime);
		
		// Height follows the wanted height at once; only the yaw is damped.
		currentHeight =	wantedHeight;
		
        // Convert the angle into a rotation
        Quaternion currentRotation = Quaternion.Euler(0.0f, currentRotationAngle, 0.0f);
	
		 m_camera.transform.position = m_playerTransform.position;
		 // Steps back Distance along the damped yaw; with yaw 0 and Distance 10 the camera lands
		 // 10 units behind on -z.
		 m_camera.transform.position -= currentRotation*Vector3.forward*Distance;
	
		Vector3 tempPosition =  new Vector3 (m_camera.transform.position.x, currentHeight, m_camera.transform.position.z);
		tempPosition += new Vector3(m_CameraPosMod.x, 0, m_CameraPosMod.z);
		m_camera.transform.position = tempPosition;
		
		Vector3 targetPos = m_playerTransform.position  + new Vector3(0.0f, TargetYOffset, 0.0f);
		targetPos += m_CameraTargetMod;
		
		m_camera.transform.LookAt( targetPos );

		Vector3 direction = m_camera.transform.position - targetPos;
		Ray ray = new Ray( targetPos, direction );
		
		Debug.DrawRay(targetPos, direction, Color.green);
		
		RaycastHit raycastHit;
		// 2048 is bit 11, so only colliders on layer 11 block the camera.
		int mask = 2048;
		
		float zoomTarget;
		// The ray runs from the look point toward the camera. On a hit the camera snaps to the hit
		// point and the view eases toward 60 degrees; otherwise it eases back to 45.
		if (Physics.Raycast(ray, out raycastHit, direction.magnitude, mask ))
		{
			m_camera.transform.position = raycastHit.point;
			
			Debug.DrawRay(targetPos, raycastHit.point - targetPos, Color.red);
			
			zoomTarget = 60;
		}
		else
		{
			zoomTarget = 45;
		}
		
		// t is twice deltaTime, so at 60 fps the view covers about a thirtieth of the gap per
		// frame.
		m_camera.fov = Mathf.Lerp(m_camera.fov, zoomTarget, t);
	}
}
