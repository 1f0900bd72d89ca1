/*
 * Steering behaviour that turns the dinosaur to a random yaw on start, then wanders at walk speed
 * using the base class's random destinations.
 */
using UnityEngine;

public class WanderControls : SteeringBehaviour
{

    public WanderControls()
    {
    }
	
	public override void Initialise(DinoBehavior xBehaviour)
	{
		base.Initialise(xBehaviour);

        mControlSystemType = eControlSystem.eWander;
        mHeading = Random.Range(0, 360);
        mBehaviour.transform.eulerAngles = new Vector3(0, mHeading, 0);
        mDirection = mBehaviour.GetForwardVector();
        mMaxHeadingChange = 180f;

        mMaxMovementSpeed = m_MaxWalkSpeed;
    }

}
