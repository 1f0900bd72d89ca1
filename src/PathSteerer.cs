/*
 * Moves this object along the points of a ShowWaypointPath on the same object once Initialise has
 * run. FixedUpdate eases the heading toward the current target point and slows down on sharp
 * turns. Update moves along that heading and moves to the next point when within waypointRadius.
 * After the last point, the footprint guide is switched off and the index goes back to zero.
 * Movement then stops until Initialise runs again, and without loop the component is also
 * disabled.
 */
using UnityEngine;

public class PathSteerer : CalletorBehaviour
{
	//Public
	public ShowWaypointPath	mShowWaypointPath;
	public float 			waypointRadius = 1.5f;
	public float 			damping 	   = 0.1f;
	public float 			speed 		   = 2.0f;
	public bool				faceHeading	   = true;
	public bool				loop;

	//Private
	private Vector3			mCurrentHeading;
	private Vector3			mTargetHeading;
	
	private int					mTargetWaypoint;
	private Transform			mTransform;

	private bool				mInitialised = false;
	
	private float				fCurrentSpeed;

	public bool IsInitialised()
	{
		return mInitialised;
	}

	// Use this for initialization
	void Start ()
	{
	}
	
	protected  void FixedUpdate ()
	{
		if(mInitialised == false)
		{
			return;
		}
		
		mTargetHeading = mShowWaypointPath.mPath[mTargetWaypoint] - mTransform.position;
		
		float angle = Vector3.Angle(mCurrentHeading, mTargetHeading);
		
		fCurrentSpeed = speed;
		// The angle limits scale with the frame time. At 0.02 s, an angle over 0.6 degrees cuts
		// speed to 75% and one over 0.9 degrees cuts it to 20%.
		if(angle > 30.0f * Time.deltaTime)
		{
			fCurrentSpeed = speed * 0.75f;
		}
		
		if(angle > 45.0f * Time.deltaTime)
		{
			fCurrentSpeed = speed * 0.2f;
		}
		
		// The heading is not normalized, so its length tends toward the distance to the target and
		// the steps in Update shrink near each point.
		mCurrentHeading = Vector3.Lerp (mCurrentHeading, mTargetHeading, damping * Time.deltaTime);

	}
	
	// Update is called once per frame
	void Update ()
	{
		if(mInitialised == false)
		{
			return;
		}

		Vector3 vNewPos = transform.position + (mCurrentHeading * Time.deltaTime * (fCurrentSpeed));
		transform.position = vNewPos;
		
		if(faceHeading)
		{
			mTransform.LookAt(mTransform.position + mCurrentHeading);
		}
				
		if (Vector3.Distance (mTransform.position, mShowWaypointPath.mPath[mTargetWaypoint]) <= waypointRadius)
		{
			mTargetWaypoint++;
			if(mTargetWaypoint >= mShowWaypointPath.mPath.Count)
			{
			
				NurturingResourceFootPrintGuide footprintGuide = GetComponent<NurturingResourceFootPrintGuide>();
				if(footprintGuide != null)
				{
					footprintGuide.SetFootprints(false);
				}

				mTargetWaypoint = 0;	
				if(!loop)
				{
					enabled = false;
				}
				mInitialised = false;
			}
		}
	}
	
	public void Initialise()
	{
		enabled = true;
		// A second call while already running only re-enables the component.
		if(mInitialised == true)
		{
			return;
		}
		
		mShowWaypointPath = GetComponent<ShowWaypointPath>();

		ChaseEvent chaseEvent = GetComponentInParent<ChaseEvent>();
		if(chaseEvent != null)
		{
			// The path starts from the parent ChaseEvent's position when there is one.
			transform.position = chaseEvent.transform.position;
		}
		
		mTransform = transform;
		mCurrentHeading = mTransform.forward;
		
		if(mShowWaypointPath.mPath.Count  <= 0)
		{
			DebugUtils.Log("No waypoints on " + name);
			enabled = false;
			return;
		}
		mTargetWaypoint = 0;
		
		
		NurturingResourceFootPrintGuide footprintGuide = GetComponent<NurturingResourceFootPrintGuide>();
		if(footprintGuide != null)
		{
			footprintGuide.SetFootprints(true);
		}

		// The object faces the first point at once so the path begins with no turn.
		transform.rotation = Quaternion.LookRotation(mShowWaypointPath.mPath[0] - transform.position);
		mCurrentHeading = transform.forward;

		mInitialised = true;
		fCurrentSpeed = speed;

	}
}
