/*
 * Base for autonomous movement that picks a random destination around the dinosaur at random
 * intervals and sends it there along the nav mesh. Update accumulates time, and once the interval
 * elapses CreateNewDirection draws a new interval and an offset from CreateDirectionVector. It
 * then snaps that point to the walkable nav mesh and starts navigation at mMaxMovementSpeed.
 * Subclasses tune the interval range, distance and speed in Initialise and may override
 * CreateDirectionVector.
 */
using UnityEngine;

public class SteeringBehaviour : PointAndClickControls
{
	public Vector3 mDirection = Vector3.zero;
	Vector3 mDestination = Vector3.zero;

	protected float mDirectionChangeIntervalStart = 3.0f;
	protected float mDirectionChangeIntervalEnd = 5.0f;
	protected float mMaxMovementDistance = 50.0f;

    protected float mHeading = 0f;
	
    private Vector3 mTargetRotation;

    protected float mMaxHeadingChange;
    protected float mMaxMovementSpeed;


    bool mReached = false;

    float mCurrentDirectionTime = 0.0f;

	protected float mDirectionChangeInterval;

    public SteeringBehaviour()
    {

    }

    public override void Initialise(DinoBehavior xBehaviour)
	{
        base.Initialise(xBehaviour);
        mControlSystemType = eControlSystem.eSteeringBehaviour;
        mDirection = Vector3.zero;
        mDestination = Vector3.zero;
        mReached = false;
        mCurrentDirectionTime = 0f;
        // With the interval at zero, the first Update picks a destination at once.
        mDirectionChangeInterval = 0f;
        mHeading = 0f;
        mTargetRotation = Vector3.zero;

    }

	public override void SetDirection(Vector3 xDirection)
	{
		mDirection = xDirection;
		mLastDirection = mDirection;
	}


	// returns a random vector within mMaxMovementDistance units
	public virtual Vector3 CreateDirectionVector()
	{
		// insideUnitSphere includes a vertical component; the nav mesh sample in
		// CreateNewDirection pulls the point back onto walkable ground.
		return Random.insideUnitSphere * mMaxMovementDistance;
	}
	
	void CreateNewDirection()
	{
		mDirectionChangeInterval = Random.Range(mDirectionChangeIntervalStart, mDirectionChangeIntervalEnd);

		Vector3 xRandDirection = CreateDirectionVector();

		// The timer resets before sampling, so a failed sample waits a full new interval before
		// trying again.
		mCurrentDirectionTime = 0.0f;

        
        // move the direction vector away from the dino's position
        xRandDirection += mBehaviour.transform.position;

        // sample from the nav mesh to create a destination
        NavMeshHit xHit;
        // Searches up to 100 units around the point; if nothing walkable is found, no new route is
        // started.
        if (!NavMesh.SamplePosition(xRandDirection, out xHit, 100.0f, NavigationManager.Get.NavMeshWalkableMask))
            return;

		mNavHandler.GetNavMeshAgent().speed = mMaxMovementSpeed;

		mNavHandler.GetPlayerNav().NavigateToDestination(xHit.position, OnRoutingComplete);
    }


	public override void Register()
	{
		if(mRegistered)
			return;
		
		DebugUtils.LogMessage(MessageFilter.Input, mBehaviour.name + " Registering AIRaceDriver");
		
		mRegistered = true;
	}


	public override void Unregister()
	{
		mRegistered = false;
	}


    public override float GetMaxSpeed()
    {
        SetMaxSpeed(mMaxMovementSpeed);
        return base.GetMaxSpeed();
    }

    public override void Update()
    {
        // update the gameTimer
        mCurrentDirectionTime += Time.deltaTime;

        // see if we should pick a new direction in this update
        if (mCurrentDirectionTime >= mDirectionChangeInterval)
        {
            CreateNewDirection();
        }
    }


    public void OnRoutingComplete()
    {
        mReached = true;
    }

}
