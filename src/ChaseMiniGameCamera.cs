/*
 * Chase camera that orbits on a rig while aiming at a point offset from the player. Each Update
 * turns the rig one degree about its local Y axis and places the camera at the rig's rotated
 * offset. It then pulls the camera in when a collision is found and aims it at the player.
 */
using System;
using UnityEngine;

[System.Serializable]
public class ChaseMiniGameCamera : BaseRacingCameraController
{
	public Vector3 TargetOffset;
	
	
	
	public Vector3 LookOrientation;

	public Transform	CamRig;


	public float 		OptimalDist;
	public Vector3		CameraOffset;
	private Vector3		CameraLookAt;
	
	public void Initialise(Camera camera,GameObject player)
	{
		base.Initialise (camera,player);
		
		CameraLookAt = player.transform.position + TargetOffset;
		
		LookOrientation = mPlayer.GetForwardVector();
		LookOrientation.y = 0;
		LookOrientation.Normalize ();
		
		CamRig.transform.position = CameraLookAt;
		CamRig.LookAt(LookOrientation);
	}
	
	public override void Update()
	{
 
		// Turns by a fixed amount per frame, so at 30 fps the rig completes a full turn in 12
		// seconds.
		CamRig.Rotate (new Vector3(0,1,0));
		CameraLookAt = mPlayer.transform.position + TargetOffset;
		m_camera.transform.position = CamRig.transform.position + CamRig.transform.rotation*CameraOffset;

		Vector3 IdealPosition;
		
		if (IdealPosCollision(CameraLookAt,m_camera.transform.position,.5f,out IdealPosition))
		{	
			m_camera.transform.position = IdealPosition;
		}	
		
		m_camera.transform.LookAt(CameraLookAt);
	}
}
