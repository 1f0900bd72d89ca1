/*
 * Racing chase cameras. A base class finds the player's DinoBehavior and a Terrain-only layer
 * mask. Variants keep a "CameraRig" transform behind the player and turn it toward the player's
 * flattened heading each frame. When terrain blocks the line to the look target, they pull the
 * camera in. Subclasses change how the player rotation is read and which way the rig should face.
 */
using UnityEngine;

[System.Serializable]
public class BaseRacingCameraController : CameraParameters
{
    public DinoBehavior mPlayer;

    protected int mLayerMask;


    public float height = 1.0f;
    public float distance = 4.0f;
    public float dampening = 0.9f;

    public void Initialise(Camera camera, GameObject player)
    {
        m_camera = camera;
        mPlayer = player.GetComponent<DinoBehavior>();

        // The mask holds only the Terrain layer bit; the IdealPosCollision below uses it.
        mLayerMask = (1 << LayerMask.NameToLayer("Terrain"));
    }

    public override void Update()
    {
        base.Update();

    }

    /// <summary>
    /// Same ray test as the static helper in CameraParameters, but limited to the Terrain mask set
    /// in Initialise.
    /// </summary>
    public bool IdealPosCollision( Vector3 xOrigin, Vector3 xTarget, float fSafeZone, out Vector3 safePos )
    {
        safePos = xTarget;

        Vector3 xDirection  = xTarget - xOrigin;
        float   fDistance   = xDirection.magnitude;

        xDirection.Normalize();

        // Raycast with our target direction to see if there is an obstacle
        Vector3 xOriginExtended = xOrigin + (xDirection * fSafeZone);		// Add safe zone away from player
        RaycastHit xInfo;
        bool       bHit = Physics.Raycast(xOriginExtended, xDirection, out xInfo, fDistance + fSafeZone, mLayerMask);

        if (bHit)
        {
            // Determine the the safe position to which the camera must be set
            safePos = xOrigin + ((xInfo.distance - fSafeZone) * xDirection);
            return true;
        }

        return false;
    }
}

[System.Serializable]
public class ReverseDirectCamera : BaseRacingCameraController
{
	public Vector3 TargetOffset;
	
	Transform CamRig;
	
	public float OptimalDist;
	public float MaxHeightOffset;
	
	public float SafetyRadius = 0.5f;
	
	static float sDampeingFactor = 1;
	
	/// <summary>
	/// The new modifier hides the base Initialise, so this rig setup runs only when the call goes
	/// through a ReverseDirectCamera-typed reference.
	/// </summary>
	public new void Initialise(Camera camera, GameObject player)
	{
		base.Initialise(camera, player);
		
		// A scene object named CameraRig must exist; otherwise Find returns null and reading
		// transform throws.
		CamRig = GameObject.Find("CameraRig").transform;
		CamRig.rotation = GetPlayerRotation();
		
		
		// The rig offset is height up and distance back in the rig's own frame. With the defaults
		// 1 and 4 and yaw 0, it sits at (0, 1, -4) from the player.
		Vector3 CamLocalPos = CamRig.rotation * new Vector3(0, height, -distance);
		CamRig.position = mPlayer.transform.position + CamLocalPos;
		
		OptimalDist = (CamLocalPos - (mPlayer.transform.position + TargetOffset)).sqrMagnitude;
		
	}
	
	public override void Update ()
	{
		
		if( m_camera == null )
			return;
		
		if( mPlayer == null )
			return;
		
		
		// Get the target position
		Vector3 targetPos = mPlayer.transform.position + TargetOffset;
		
		
		// Both forwards are flattened to the horizontal plane, so only heading, not pitch, decides
		// whether the rig faces the player's way.
		Vector3 flattendForward = CamRig.forward;
		
		flattendForward.y = 0;
		
		flattendForward.Normalize();
		
		Vector3 playerFlattenedForward = mPlayer.GetForwardVector();
		playerFlattenedForward.y = 0;
		playerFlattenedForward.Normalize();
		
		Quaternion targetOrientation = CreateTargetOrientation(flattendForward, playerFlattenedForward);
		
		// The blend factor is deltaTime times dampening. At 60 fps with 0.9, the rig covers about
		// 1.5% of the remaining turn per frame.
		CamRig.rotation = Quaternion.Lerp(CamRig.rotation, targetOrientation, Time.deltaTime * dampening);
		
		Vector3 CamLocalPos = CamRig.rotation * new Vector3(0, height, -distance);
		CamRig.position = mPlayer.transform.position + CamLocalPos;
		
		Vector3 camPos = CamRig.position;
		
		Vector3 safePos = Vector3.zero;

		// Only the camera takes the pulled-in point; the rig keeps its unblocked position for the
		// next frame's blend.
		if (IdealPosCollision(targetPos, camPos, SafetyRadius, out safePos))
			camPos = safePos;
		
		m_camera.transform.position	= camPos;
		m_camera.transform.LookAt(targetPos);
		
		// Called last so CameraLastPosition holds this frame's final camera position.
		base.Update ();
	}

	public virtual Quaternion CreateTargetOrientation(Vector3 flattendForward, Vector3 playerFlattenedForward)
	{
		Quaternion targetOrientation;
	
		// A positive dot product means the headings are under 90 degrees apart, so the rig follows
		// the player rotation. Otherwise it follows the inverse, which for a pure yaw of 30
		// degrees is -30.
		if (Vector3.Dot(flattendForward, playerFlattenedForward) > 0)
			targetOrientation = GetPlayerRotation();
		else
			targetOrientation = Quaternion.Inverse(GetPlayerRotation());
		
		return targetOrientation;
	}
	
	public virtual Quaternion GetPlayerRotation()
	{
		return mPlayer.GetRotation();
	}
}


[System.Serializable]
public class ReverseDirectSteadyCamera : ReverseDirectCamera
{
	static float tempfloat = 0;
	
	/// <summary>
	/// Keeps only the yaw of the player rotation, so the rig stays level whatever the player's
	/// pitch or roll.
	/// </summary>
	public override Quaternion GetPlayerRotation()
	{
		Vector3 newAngles;
		Quaternion originalRotation = mPlayer.GetRotation();
		newAngles = (originalRotation).eulerAngles;
		
		newAngles.x = 0;
		
		newAngles.z = 0;
		
		return Quaternion.Euler(newAngles);
	}
}


[System.Serializable]
public class FreeDirectSteadyCamera : ReverseDirectCamera
{
	public float targetOffsetAngle; 
	
	public override Quaternion GetPlayerRotation()
	{
		Vector3 newAngles;
		Quaternion originalRotation = mPlayer.GetRotation();
		newAngles = (originalRotation).eulerAngles;
		
		newAngles.x = 0;
		
		newAngles.z = 0;
		
		// A player yaw of 90 with targetOffsetAngle 30 gives a rig yaw of 60.
		newAngles.y -= targetOffsetAngle; // should be constant
		
		return Quaternion.Euler(newAngles);
	}

	public override Quaternion CreateTargetOrientation(Vector3 flattendForward, Vector3 playerFlattenedForward)
	{
		Quaternion targetOrientation;
		
		// The test is the reverse of the parent's: the rig follows the plain rotation only when
		// the headings are more than 90 degrees apart.
		if (Vector3.Dot(flattendForward, playerFlattenedForward) < 0 )
			targetOrientation = GetPlayerRotation();
		else
			targetOrientation = Quaternion.Inverse(GetPlayerRotation());
		
		return targetOrientation;
	}
}
