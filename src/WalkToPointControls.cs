/*
 * Walks the dinosaur toward a position given by SetPosition. Navigation is reset once the dinosaur
 * is within mMinDistanceToFollow; otherwise a route to the nearest walkable point is requested
 * again every Update.
 */
using UnityEngine;


public class WalkToPointControls : FollowPlayerControls
{
	Vector3 mWalkToPosition;

	public void SetPosition(Vector3 xPos)
	{
		mWalkToPosition = xPos;
	}
	
	public override void Initialise(DinoBehavior xBehaviour)
	{
        base.Initialise(xBehaviour);
		mControlSystemType = eControlSystem.eWalkToPoint;

		// Agent speed is set once here to walk speed, the same cap that GetMaxSpeed reports.
		mNavHandler.GetNavMeshAgent().speed = m_MaxWalkSpeed;
	}

	
	public override float GetMaxSpeed()
    {
        return m_MaxWalkSpeed;
    }

	
	public override void Update()
    {
		Vector3 xTargetPosition = mWalkToPosition;

        // Check to see if we're withing minimum distance
		float fDistance = Vector3.Distance(xTargetPosition, mBehaviour.transform.position);
        if (fDistance <= mMinDistanceToFollow)
        {
			// Stop wandering
			mNavHandler.ResetNavigation();
            return;
        }
        
        // Ensure we can still get to this point
		NavMeshHit xHit;
        // If no walkable point lies within 100 units of the target, no route is requested this
        // frame.
        if (!NavMesh.SamplePosition(xTargetPosition, out xHit, 100.0f, NavigationManager.Get.NavMeshWalkableMask))
            return;

		mNavHandler.GetPlayerNav().NavigateToDestination(xHit.position, OnRoutingComplete);
    }
}
