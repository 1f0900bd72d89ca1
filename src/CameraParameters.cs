/*
 * Base for the camera controllers. It holds the driven camera and records its position on each
 * Update. It also offers two helpers: one snaps a yaw to the nearest multiple of 90 degrees, the
 * other pulls a camera point in front of an obstacle along a ray. Subclasses set m_camera in their
 * own Initialise.
 */
using UnityEngine;

[System.Serializable]
public class CameraParameters
{
    protected Camera        m_camera;
	protected Vector3		mCameraLastPosition;
	protected Vector3		mCameraLastRotation;
	
	public Vector3	CameraLastPosition
	{
		get { return( mCameraLastPosition ); }
	}
	
	public virtual	void	Update()
	{
        if (m_camera == null) { return; }
		mCameraLastPosition		= m_camera.transform.position;
	}
	
    /// <summary>
    /// Subtracts, reduces modulo 360 and folds toward -180..180; for example 350 and 0 give a diff
    /// of 350, which becomes 360 - 350 = 10.
    /// </summary>
    protected float AngleDifference( float angle0, float angle1 )
    {
		float diff = angle0 - angle1;
		diff %= 360;
		if( diff > 180 )
		{
			diff = 360 - diff;
		}
		else if( diff < -180.0f )
		{
			diff = 360 + diff;
		}
		return diff;
	}
	
	protected float GetAxisSnapAngle( float theAngle )
	{		
		float diff;
		float smallestDiff = -1.0f;
		float smallestAngle = 360;
		
		// Tries 0, 90, 180 and 270 and returns the one with the smallest absolute difference: for
		// 100 the differences are 100, 10, 80 and 170, so 90 is returned.
		for( int i = 0 ; i < 360 ; i += 90 )
		{
			diff = AngleDifference( theAngle, i );
			float posdiff = diff;
			if( posdiff < 0 ) { posdiff = -posdiff; };
			if( posdiff < smallestAngle || smallestDiff == -1.0f )
			{
				smallestAngle = posdiff;
				smallestDiff = i;
			}
		}
		return smallestDiff;
	}
	/// <summary>
	/// The ray starts fSafeZone past xOrigin. On a hit, safePos lies at hit distance minus
	/// fSafeZone from xOrigin. With a safe zone of 0.5 and a hit 3 units along the ray, safePos is
	/// 2.5 from xOrigin and the hit point is 3.5. With no hit, safePos stays xTarget.
	/// </summary>
	public static bool IdealPosCollision( Vector3 xOrigin, Vector3 xTarget, float fSafeZone, int iLayerMask, out Vector3 safePos )
	{
		safePos = xTarget;

		Vector3 xDirection = xTarget - xOrigin;
		float fDistance = xDirection.magnitude;
		
		xDirection.Normalize();
		
		// Raycast with our target direction to see if there is an obstacle
		Vector3 xOriginExtended = xOrigin + (xDirection * fSafeZone);		// Add safe zone away from player
		RaycastHit xInfo;
		bool bHit = Physics.Raycast(xOriginExtended, xDirection, out xInfo, fDistance + fSafeZone, iLayerMask);
		
		if(bHit) 
		{	
			// Determine the the safe position to which the camera must be set
			safePos = xOrigin + ((xInfo.distance - fSafeZone) * xDirection);
			return true;
		} 
		
		return false;
	}
}
