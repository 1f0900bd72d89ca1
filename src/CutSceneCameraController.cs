/*
 * Places the camera at a stored "from" point aimed at a stored "to" point on each Update.
 * Initialise sets Skip, so the first Update after it leaves the camera untouched.
 */
using UnityEngine;

[System.Serializable]
public class CutSceneCameraController : CameraParameters
{
	protected Vector3	mLookToPosition;
	protected Vector3	mLookFromPosition;

    bool Skip;

    public void SetFromPosition(Vector3 xFromPosition)
	{
		mLookFromPosition	= xFromPosition;
	}
	
	public void SetToPosition( Vector3 xToPosition )
	{
		mLookToPosition		= xToPosition;
	}
	
	
	public void Initialise( Camera camera, GameObject Player )
	{
		m_camera = camera;

        Skip = true;
	}
	
	
	public override void Update()
	{
		base.Update();
		
		if ( m_camera != null )
		{
			// Skip is cleared after the check, so only that one Update is skipped.
			if ( Skip == false )
			{
                m_camera.transform.position = mLookFromPosition;
                m_camera.transform.LookAt(mLookToPosition);
            }
            Skip = false;
		}
	}
	
	public void Shutdown()
	{
	}
}
