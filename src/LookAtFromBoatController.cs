/*
 * Keeps the camera two units above the player and turns it toward a target. It eases the camera
 * height onto walkable ground below that point.
 */
using UnityEngine;

[System.Serializable]
public class LookAtFromBoatController : CameraParameters
{
	GameObject	mPlayer;
	Transform 	mTarget;
	Vector3		offset		= new Vector3 (0, 2, 0);
	
	
	public void Initialise( Camera camera, GameObject player, Transform target)
	{
		m_camera		= camera;
		mPlayer			= player;
		mTarget			= target;
	}
	
	public override void Update ()
	{
		base.Update ();
		
		if( mTarget == null )
			return;
		
		// Position eases at eight times deltaTime while rotation eases at plain deltaTime, so the
		// camera's position settles faster than its aim.
		float time = Time.deltaTime * 8.0f;
		
		Vector3 position = mPlayer.transform.position + offset;
		Quaternion rotation = Quaternion.LookRotation( mTarget.position - position );
		
		m_camera.transform.rotation = Quaternion.Lerp( m_camera.transform.rotation , rotation , Time.deltaTime );
		
		
		float maxCaneraRayHeight = 100.0f;
		RaycastHit hit;
        // The ray starts 100 units above the eye point and is 101 units long, so it finds ground
        // down to one unit below that point. The camera then eases toward one unit above the hit.
        Ray camRay = new Ray(position + new Vector3(0, maxCaneraRayHeight, 0), Vector3.down);

		float camHeight = 1.0f;
        if (Physics.Raycast(camRay, out hit, maxCaneraRayHeight + camHeight, NavigationManager.Get.LayerMaskWalkable))
		{
			m_camera.transform.position = Vector3.Slerp( m_camera.transform.position , new Vector3( position.x , hit.point.y + camHeight , position.z ) , time );		
		}
		else
		{
			m_camera.transform.position = Vector3.Slerp( m_camera.transform.position , position , time );		
		}
	}
}
