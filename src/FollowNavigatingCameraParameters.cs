using UnityEngine;

[System.Serializable]
public class FollowNavigatingCameraParameters : CameraParameters
{
	// Editor Specified Parameters
    Vector3 CameraOffset = new Vector3(0.0f, 2.0f, 0.0f);
    float Distance = 6f;
    float Height = 3f;
    float HeightDamping = 2f;
    float RotationDamping =3f;

    // Internal Variables
    Vector3 m_cameraLookAtPos;
    Transform m_playerTransform;

    // Intialise Camera Paramters
    public void Initialise(Camera camera, GameObject player)
    {
        if (player == null) { return; }

        m_camera = camera;
        m_camera.transform.position = player.transform.position;
        m_cameraLookAtPos = player.transform.position;
        m_camera.transform.LookAt(m_cameraLookAtPos);
        m_camera.fieldOfView = 45f;
        m_playerTransform = player.transform;
    }


    public override void Update()
    {
        // m_camera is not checked here. If Initialise was never called with a player, this returns
        // before any camera use.
        if (!m_playerTransform)
            return;

        // Calculate the current rotation angles
        float wantedRotationAngle = m_playerTransform.eulerAngles.y;
        float wantedHeight = m_playerTransform.position.y + Height;

        float currentRotationAngle = m_camera.transform.eulerAngles.y;
        float currentHeight = m_camera.transform.position.y;

        // Damp the rotation around the y-axis
        currentRotationAngle = Mathf.LerpAngle(currentRotationAngle, wantedRotationAngle, RotationDamping * Time.deltaTime);

        // Damp the height
        currentHeight = Mathf.Lerp(currentHeight, wantedHeight, HeightDamping * Time.deltaTime);

        // Convert the angle into a rotation
        Quaternion currentRotation = Quaternion.Euler(0.0f, currentRotationAngle, 0.0f);

        // Set the position of the camera on the x,z plane
        m_camera.transform.position = m_playerTransform.position;
        // Places the camera Distance behind the damped yaw on the horizontal plane. Height is then
        // replaced by the damped value.
        m_camera.transform.position -= currentRotation * Vector3.forward * Distance;

        // Set the height of the camera
        m_camera.transform.position = new Vector3(m_camera.transform.position.x, currentHeight, m_camera.transform.position.z);

        m_camera.transform.LookAt(m_playerTransform.position + CameraOffset);
    }
}
