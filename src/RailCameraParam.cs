using System;
using UnityEngine;

[System.Serializable]
public class RailCameraParam : CameraParameters
{
	public RailCameraController mController;

	// Tracking from/to
	protected Vector3 mLookToPosition;
	protected Vector3 mLookFromPosition;
	
	public void SetRailCameraController(RailCameraController xCam)
	{
		mController = xCam;
	}
	
	/// <summary>
	/// Sets the camera's look from position.
	/// </summary>
	/// <param name="xFromPosition">X from position.</param>
	public void SetFromPosition(Vector3 xFromPosition)
	{
		mLookFromPosition = xFromPosition;
	}
	
	/// <summary>
	/// Sets the camera's look to position.
	/// </summary>
	/// <param name="xToPosition">X to position.</param>
	public void SetToPosition(Vector3 xToPosition)
	{
		mLookToPosition = xToPosition;
	}
	
	public void Initialise (Camera camera)
	{
		m_camera = camera;
	}
	
	public override void Update()
	{			

		if (m_camera != null)
		{
			// The controller runs first so it can set new from and to positions before they are
			// applied this frame.
			if (mController != null)
				mController.CamUpdate();
			
			// Without a camera nothing is positioned, but the base update still runs.
			m_camera.transform.position = mLookFromPosition;
			m_camera.transform.LookAt(mLookToPosition);
		}
		
		base.Update();
	}

	/// <summary>
	/// Only drops the controller; the camera and positions stay, so Update keeps holding the last
	/// pose.
	/// </summary>
	public void Shutdown()
	{
		mController = null;
	}
}
