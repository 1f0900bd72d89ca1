using UnityEngine;

[System.Serializable]
public class StandardFixedRotationCameraController : CameraParameters
{
	// Editor Specified Parameters
    public Vector3 CameraOffset = new Vector3(0.0f, 5.0f, -7.0f);
    public float Damping = 2f;			// Rate at which the camera rotates to look at the desired LookAt Target (BEFORE GROUND CONTACT)
    public float MaxZLook = 3f;		// Maximum forward look effect
    public float MaxXLook = 3f;		// Max left-right look effect
	public float FieldOfView = 45f;

	// Internal Variables
    Vector3 m_cameraLookAtPos;
    PlayerNav m_playerNav;
    Transform m_playerTransform;
	
	//-----------------------------------------------------------------------------
	// Camera Parameters Functions
	//-----------------------------------------------------------------------------	
	
	public void SetParameters(GameObject newParams)
	{		
	}
	
	// Used to modify the camera distance from the target
	public void SetCameraPosMod(Vector3 newMod)
	{
		// Modifications accumulate into CameraOffset permanently.
		CameraOffset+=newMod;
	}
	
	// Used to modify the camera look at position
	public void SetCameraTargetMod(Vector3 newMod)
	{
		// no-op
	}
	
	// Intialise Camera Paramters
    public void Initialise(Camera camera, GameObject player )
    {
        if (player == null) { return; }

        m_camera = camera;
        m_camera.transform.position		= player.transform.position + CameraOffset;
        m_cameraLookAtPos				= player.transform.position;
        m_camera.transform.LookAt(m_cameraLookAtPos);
        m_camera.fieldOfView			= FieldOfView;
        m_playerNav						= (PlayerNav)player.GetComponent("PlayerNav");
        m_playerTransform				= player.transform;
    }
	
	
    public override void Update()
    {
		// First update my last position
		base.Update();
		
        if (m_camera == null) { return; }
        if (m_playerTransform == null) { return; }
		
		// Check the insanely expensive idea pos raycast
		RaycastHit raycastHit;
		
		Vector3 positionToCheck			= m_playerTransform.position + CameraOffset;			
		Vector3 lookTarget	 			= m_playerTransform.position + new Vector3 (0.0f, 1.4f, 0.0f);
		Vector3 direction 				= positionToCheck - lookTarget;
		float distance 					= direction.magnitude;
		
		
        // Adjust the Camera offset to remain a fixed distance away from the player at all times
		bool result = Physics.Raycast( lookTarget, direction, out raycastHit, distance, 2048 );
		if ( result == true)
		{
        	m_camera.transform.position = raycastHit.point;
			DebugUtils.LogMessage(MessageFilter.Game, "Msg ----- " + result);
		}
		else
		{
			m_camera.transform.position = positionToCheck;
		}
		

        // Look forward/back angle
		float lookAngleZ	= ((float)MaxZLook * m_playerNav.Velocity.z / m_playerNav.MaxVelocity);
        // Look left/ right angle
		float lookAngleX	= ((float)MaxXLook * m_playerNav.Velocity.x / m_playerNav.MaxVelocity);
		
        // Combine all the rotations
        Vector3 freeLook	= new Vector3(lookAngleX, 1.4f, lookAngleZ);
		
		
		// Calculate the look position
		Vector3 lookTarget2		= m_playerTransform.position + freeLook;
		m_cameraLookAtPos		= Vector3.Slerp(m_cameraLookAtPos, lookTarget2, Damping * Time.deltaTime);
		
		
        // Final rotation of camera
        m_camera.transform.LookAt(m_cameraLookAtPos);
		
		DebugUtils.LogMessage(MessageFilter.Zallato, "StandardFixedRotation Update");

    }
}
