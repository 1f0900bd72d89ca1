/*
 * Moves a character with a NavMeshAgent in one of two ways: it chases another object every frame,
 * or it walks to a single destination and fires a one-shot arrival callback. RotateAroundY
 * separately spins its object around its local Y axis. CharNav initialises lazily on the first
 * Update after being enabled and tears down on disable, so the agent and Target visibility follow
 * the component's enabled state. NavigateToDestination arms path calculation, and Update marks the
 * character as moving once the agent has a path, then detects arrival. FollowTheLeader overrides
 * both.
 */
using UnityEngine;


public class RotateAroundY : CalletorBehaviour
{
	private Transform		_thisTransform;
	public float RotationSpeed;

	//____________________________________
protected override void Awake()
{
	base.Awake();
}
	void Start()
	{
		_thisTransform	= transform;
	}

	//__________________________________________________________________________________
	void Update()
	{
		// Rotate takes degrees in local space by default, so a RotationSpeed of 90 gives a quarter
		// turn per second whatever the frame rate.
		float yRot = Time.deltaTime * RotationSpeed;
		_thisTransform.Rotate(new Vector3(0, yRot, 0));
	}
}


//____________________________________________________________________________________
public class CharNav : CalletorBehaviour
{
	public GameObject 		Target;
	public OnArrivalCallback mArrivedCallback;

	public Vector3			Velocity		
	{
		get
		{
			if(mNavMeshAgent == null)
			{
				return Vector3.zero;
			}
			return mNavMeshAgent.velocity;
		}
	}

	public bool 			Moving			{get {return m_Moving;}}
	public float 			MaxVelocity		
	{
		get
		{
			if(mNavMeshAgent == null)
			{
				return 0.0f;
			}
			return mNavMeshAgent.speed;
		}
	}

	protected bool 			m_Moving;
	private bool 			m_Following;
	private GameObject 		TargetToFollow;
	
	private bool			bCalculatingPath;
	
	protected UnityEngine.NavMeshAgent 	mNavMeshAgent;
	protected bool						mInitialised;
	
	public delegate void OnArrivalCallback();

	//____________________________________
private SparkleMotion mSparkleMotion;
	
	//____________________________________
	protected override void Awake()
	{
		base.Awake();
		
		mNavMeshAgent							 = (NavMeshAgent)GetComponent("NavMeshAgent");
		
		DebugUtils.AssertMessage(mNavMeshAgent != null, "CharNav.Awake - NavMeshAgent not found");
		
		// Target must be assigned before Awake runs, since a SparkleMotion is read from it here.
		mSparkleMotion = Target.GetComponent<SparkleMotion>();
	}

	//__________________________________________________________________________________
	void OnDisable()
	{
		if(mInitialised)
		{
			Uninitialise();
		}
	}

	//____________________________________________________________________________________
	void Update()
	{
		if(!mInitialised)
		{
			// Initialise clears following, so a FollowTheLeader call made before the first Update
			// after enabling is undone here.
			Initialise();
		}
		
		if(m_Following)
		{
			// While following, the arrival check below is skipped, so no arrival callback fires.
			mNavMeshAgent.destination = TargetToFollow.transform.position; 	
		}
		else
		{
			if(bCalculatingPath)
			{
				// Moving is set only once the agent reports a path, so arrival is not tested
				// before the requested path exists.
				if(mNavMeshAgent.hasPath)
				{
					m_Moving = true;
					bCalculatingPath = false;
				}
			}
			
			if(Moving)
			{
				if(mNavMeshAgent.pathStatus == NavMeshPathStatus.PathComplete && mNavMeshAgent.remainingDistance <= mNavMeshAgent.stoppingDistance)
				{
					if(mArrivedCallback != null)
					{
						mArrivedCallback();
						// Cleared after the call so each callback fires at most once per
						// NavigateToDestination.
						mArrivedCallback = null;
					}
					m_Moving = false; 
				}
			}
		}
	}
	
	//____________________________________________________________________________________
	public void FollowTheLeader( GameObject xLeader )
	{
		if( xLeader != null )
		{
			m_Following = true;
			TargetToFollow = xLeader;
		}
		else
		{
			m_Following = false;
			TargetToFollow = null;
		}
	}

	//____________________________________________________________________________________
	public void NavigateToDestination(Vector3 dest, OnArrivalCallback callback)
	{
		// Hacky little event driven sparkle motion
		if(PlayerManager.Get().PlayerBehavior.gameObject == gameObject && mSparkleMotion != null)
		{
			mSparkleMotion.SetPosition(dest);
		}

		// With the agent disabled, the destination and callback are not stored, so that callback
		// never fires.
		if(mNavMeshAgent.enabled == false)
		{
			return;
		}
		
		mNavMeshAgent.destination 	= dest;
		mArrivedCallback = callback;
		bCalculatingPath 			= true;
		m_Moving 					= false; 
	}
	
	//____________________________________________________________________________________
	protected virtual void Initialise()
	{
		mInitialised 		= true;
	
		m_Following			= false;
		TargetToFollow 		= null;
		
		mNavMeshAgent.enabled = true;
		
		if( Target != null)
		{
			Target.SetActive(true);
		}
	}
	
	//__________________________________________________________________________________
	protected void Uninitialise()
	{
 		mNavMeshAgent.enabled = false;

		if( Target != null)
		{
			Target.SetActive(false);
		}
		
		m_Moving = false; 
		
		if( mNavMeshAgent.hasPath)
		{
			// Kill path now !!
			mNavMeshAgent.ResetPath();
		}
		mInitialised = false;
	}
}
