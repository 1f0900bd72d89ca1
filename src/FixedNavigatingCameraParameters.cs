using UnityEngine;

[System.Serializable]
public class FixedNavigatingCameraParameters : CameraParameters
{
	// Editor Specified Parameters
    Vector3 CameraOffset = new Vector3(0.0f, 5.0f, -5.0f);
    float Damping = 2f;			// Rate at which the camera rotates to look at the desired LookAt Target (BEFORE GROUND CONTACT)
    float MaxZLook = 3f;		// Maximum forward look effect
    float MaxXLook = 3f;		// Max left-right look effect
    float FieldOfView = 45f;

    // Internal Variables
    Vector3 m_cameraLookAtPos;
    PlayerNav m_playerNav;
    Transform m_playerTransform;
    
	
  	
	
	// Intialise Camera Paramters
    public void Initialise(Camera camera, GameObject player )
    {
        // A null player leaves m_camera unset, and Update then returns immediately.
        if (player == null) { return; }

        m_camera = camera;
        m_camera.transform.position		= player.transform.position + CameraOffset;
        m_cameraLookAtPos				= player.transform.position;
        m_camera.transform.LookAt(m_cameraLookAtPos);
        // Field of view is hard-set to 45; the FieldOfView field is not used here.
        m_camera.fieldOfView			= 45f;
        m_playerNav						= (PlayerNav)player.GetComponent("PlayerNav");
        m_playerTransform				= player.transform;
    }
	
	
    public override void Update()
    {
        if (m_camera == null) { return; }
        if (m_playerTransform == null) { return; }

        // Adjust the Camera offset to remain a fixed distance away from the player at all times
        m_camera.transform.position = m_playerTransform.position + CameraOffset;

        // Look forward/back angle
		float lookAngleZ	= ((float)MaxZLook * m_playerNav.Velocity.z / m_playerNav.MaxVelocity);
        // Look left/ right angle
		float lookAngleX	= ((float)MaxXLook * m_playerNav.Velocity.x / m_playerNav.MaxVelocity);
		
        // Combine all the rotations
        Vector3 freeLook	= new Vector3(lookAngleX, 1.4f, lookAngleZ);
		
		
		// Calculate the look position
		Vector3 lookTarget		= m_playerTransform.position + freeLook;
		// Damping * deltaTime is the blend fraction per frame. At 60 fps that is about 0.033
		// toward the target each frame.
		m_cameraLookAtPos		= Vector3.Slerp(m_cameraLookAtPos, lookTarget, Damping * Time.deltaTime);
		
		
        // Final rotation of camera
        m_camera.transform.LookAt(m_cameraLookAtPos);
    }


}
