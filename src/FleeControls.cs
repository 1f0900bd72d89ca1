using UnityEngine;

/// <summary>
/// Steering behaviour that runs at run speed, picking a new point every 1.5 to 2.5 seconds within
/// 25 units.
/// </summary>
public class FleeControls : SteeringBehaviour
{

    public FleeControls()
    {
    }

    public override void Initialise(DinoBehavior xBehaviour)
    {
        base.Initialise(xBehaviour);
        mControlSystemType = eControlSystem.eFlee;
        mDirection = mBehaviour.GetForwardVector();
        mHeading = mBehaviour.transform.rotation.eulerAngles.y; // start at the current yaw angle
        mMaxHeadingChange = 15f;

        mMaxMovementSpeed = m_MaxRunSpeed;
        mDirectionChangeIntervalStart = 1.5f;
        mDirectionChangeIntervalEnd = 2.5f;
        mMaxMovementDistance = 25f;
	}


    /// <summary>
    /// A direction behind the dinosaur is mirrored forward, so it keeps moving away rather than
    /// turning back.
    /// </summary>
    public override Vector3 CreateDirectionVector()
    {
        Vector3 xDirVector = base.CreateDirectionVector();

        // see if the vector is facing forward; if it's not, flip it around
        if (Vector3.Dot(mBehaviour.GetForwardVector(), xDirVector) < 0)
        {
            xDirVector *= -1;
        }

        return xDirVector;
    }
	
}
