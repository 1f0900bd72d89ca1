/*
 * Steers one dino in a race or a chase that a RaceManager runs, using the event type given to
 * SetDriverType. Initialise links the waypoint manager and its RaceManager. SetUpDriver and
 * SetupDriverRace prepare a run, and the Teleport methods place the dino and remember where it
 * was. DeInit sends AI dinos back to that spot. Each frame after the start signal, race drivers
 * move along the waypoints and report the finish, while chase drivers decide when to attack the
 * player and set their NavMeshAgent speed. GetNextTargetPosition and GetChasePosition give
 * steering targets offset to one side.
 */
using UnityEngine;

public class DinoDriver : CalletorBehaviour
{
    public RaceWaypoint     mCurrentWaypoint;
	
	private DinoBehavior		mBehaviour;
	private DinoNavigationHandler mDinoNav;
	private int 				mCurrentWaypointIndex;
	private Vector3 			mOriginalPosition;
	/// <summary>
	/// The parity of this number picks a side: odd drivers keep to the right of the waypoint line,
	/// even drivers to the left.
	/// </summary>
	private int					mDriverNumber;
	private bool				mFinalWaypoint = false;
	private bool				mWasGo = false;
	private bool				mFinished = false;
	
	private float 				mAttackThreshold = 2.25f;
	
	private RaceWaypointManager mRaceWaypointManager;
	private RaceManager 		mRaceManager;
	
	private EVENT_TYPE			mEventType;
	
	private Transform			mAlignedTransform;
	
	public float   			    mCachedSpeed;
	
	private float				mBoostMultiplier = 3.0f;
	
	private float 				mBoostDuration = 2.5f;
	
	/// <summary>
	/// Counts the seconds the player has spent side-on to this chaser. GetChasePosition clamps it
	/// to 0..1 to swing its offset across the player.
	/// </summary>
	private float 				mTakeDownTimer = 0.0f;

	private float               mOffSetMag = 0.0f;

	public int GetDriverIndex()
	{
		return mDriverNumber;
	}

	// Use this for initialization
	protected override void Awake()
	{
		mBehaviour = GetComponent<DinoBehavior>();
		mDinoNav = GetComponent<DinoNavigationHandler>();
		mEventType = EVENT_TYPE.eUndefined;
		mAlignedTransform = mBehaviour.GetAlignedTransform();
	}
	
	void Start ()
	{
	}
	
	// Update is called once per frame
	void Update ()
	{
		// Initialise must have run before the first Update, because mRaceManager is read here.
		// Nothing moves before the start signal or after racing stops.
		bool isGo = mRaceManager.IsGo();
		if(!isGo || mRaceManager.mIsRacing == false)
		{
			return;
		}

        switch(mEventType)
        {
        case EVENT_TYPE.eRace:
                if(mCurrentWaypoint == null)
                {
                    return;
                }
                RaceUpdate();
                break;
        case EVENT_TYPE.eChase:
                ChaseUpdate();
                break;
        default:
                DebugUtils.Log("Race/Chase Event Undefined");
                break;
        }
	}

   public void Initialise(RaceWaypointManager xWaypointManager)
	{
		mRaceWaypointManager = xWaypointManager;
        mRaceManager = mRaceWaypointManager.GetComponent<RaceManager>();
	}

	public void SetRaceFinished(bool bFinished)
	{
		// The player's dino is parked in the no-op state when it finishes, while AI dinos only
		// have their navigation reset.
		if(PlayerManager.Get().PlayerBehavior  == mBehaviour)
		{
			mBehaviour.StateMachine.ChangeState(DinoNopState.Get);
		}
		else
		{
			mDinoNav.ResetNavigation();
		}
		mFinished = bFinished;
	}
	
	public void SetUpDriver()
	{
		mBehaviour.SetAIRaceDriver(true);
		mFinished = false;
        mFinalWaypoint = false;
    }
	
	public void SetupDriverRace()
	{
		// Init our variables
		mCurrentWaypointIndex = 0;
		if(mEventType == EVENT_TYPE.eRace)
		{
			mCurrentWaypoint = mRaceWaypointManager.GetWaypoint(mCurrentWaypointIndex);
		}

        // Agent speed is three times the control system's max run speed, so 6 becomes 18.
        mDinoNav.GetNavMeshAgent().speed = mBehaviour.GetNavigationHandler().GetControlSystem().m_MaxRunSpeed * 3.0f;

	}
	
	public void SetupDriverChase()
	{	
	}
	
	public void DeInit()
	{
		// Only AI dinos return to where they were before the last teleport, and the player stays
		// put.
		if(mBehaviour != PlayerManager.Get().PlayerBehavior)
		{
			TeleportToOriginalPos();
		}
		mBehaviour.SetAIRaceDriver(false);
	}
	
	public void SetDriverNumber(int i)
	{
		mDriverNumber = i;
	}
	
	public void TeleportToStart()
	{
		Vector3 botPosition =  mCurrentWaypoint.transform.position;
		// The driver is placed one unit left or right along the waypoint's right vector, so two
		// drivers start side by side. This needs mCurrentWaypoint, which SetupDriverRace sets only
		// in race mode.
		if( mDriverNumber % 2 == 1)
		{
			botPosition += mCurrentWaypoint.transform.right;
		}
		else
		{
			botPosition -= mCurrentWaypoint.transform.right;
		}

		TeleportToPosition(botPosition, mCurrentWaypoint.transform.rotation);
		CameraManager.Get().ResetCamera();	
	}
	
	public void TeleportToPosition(Vector3 xPosition, Quaternion xRotation)
	{
		// Each call overwrites mOriginalPosition, so TeleportToOriginalPos returns to the spot
		// before the most recent teleport.
		mOriginalPosition = transform.position;
		mDinoNav.WarpNavMeshAgentPosition(xPosition);
		mBehaviour.SetRotation(xRotation);
	}

	public void TeleportToOriginalPos()
	{
		mDinoNav.WarpNavMeshAgentPosition(mOriginalPosition);
	}
	
	public RaceWaypoint GetNextWaypoint()
	{
		// Looks one index ahead of the current waypoint, and callers treat a null result as past
		// the end of the list.
		return mRaceWaypointManager.GetWaypoint(mCurrentWaypointIndex + 1);
	}

	public Vector3 GetNextTargetPosition()
	{
		Vector3 vPosition = transform.position;

        // Only race drivers get a waypoint target, and every other event type gets the dino's
        // current position.
        switch(mEventType)
        {
        case EVENT_TYPE.eRace:
                vPosition = GetNextWaypointPosition();
                break;
        default:
                break;
        }
		return vPosition;
	}

	public Vector3 GetNextWaypointPosition()
	{
		Vector3 vPosition, vRight, vForward;
		vRight = mAlignedTransform.right;
		vForward = mAlignedTransform.forward;
		
		// With no current waypoint, the target is one unit ahead along the aligned transform.
		if(mCurrentWaypoint == null)
		{
			vPosition = transform.position + vForward;
		}
		else
		{
			RaceWaypoint nextWaypoint = GetNextWaypoint();
			if(nextWaypoint != null)
			{
				vPosition = nextWaypoint.transform.position;
				vRight = nextWaypoint.transform.right;
				vForward = nextWaypoint.transform.forward;
			}
			else
			{
				// At the last waypoint, the target is one unit past it along the aligned forward.
				vPosition =  mCurrentWaypoint.transform.position + vForward;
			}
		}

		// The target shifts sideways by driver parity and half a unit forward. At a waypoint at
		// (0,0,10) with right (1,0,0) and forward (0,0,1), an odd driver aims at (1,0,10.5) and an
		// even driver at (-1,0,10.5).
		if(mDriverNumber%2 == 1)
		{
			Vector3 pos = vRight + (vForward * 0.5f);
			return vPosition + pos;
		}
		else
		{
			Vector3 pos = (vRight * -1.0f) + (vForward * 0.5f);
			return vPosition + pos;
		}
	}
	
	public bool IsFinished()
	{
		return mFinished;
	}
	
	public void SetWaypointManager(RaceWaypointManager xWaypointManager)
	{
		mRaceWaypointManager = xWaypointManager;
	}
	
	public void SetDriverType(EVENT_TYPE Event_Type)
	{
		mEventType = Event_Type;
	}
	
	// Drive continuous functionality should go here
	public void RaceUpdate()
	{
		Vector3 vWaypointForward = mCurrentWaypoint.transform.forward;
		Vector3 vPosition = mBehaviour.transform.position;
		Vector3 vStartToPlayer = vPosition - mCurrentWaypoint.transform.position;
		// A positive dot means the dino has passed the current waypoint's plane along its forward,
		// so the index moves on.
		float fDistCheck  = Vector3.Dot(vWaypointForward, vStartToPlayer.normalized);
		if(fDistCheck > 0.0f)
		{
			DebugUtils.Log("Incrementing CurrentWaypoint");

			mCurrentWaypointIndex++;
			mCurrentWaypoint = mRaceWaypointManager.GetWaypoint(mCurrentWaypointIndex);
			// A waypoint flagged FinishPoint sets mFinalWaypoint, and running off the end of the
			// list reports this driver to the RaceManager as finished.
			if(mCurrentWaypoint != null)
			{
				if(mCurrentWaypoint.FinishPoint)
				{
					mFinalWaypoint = true;
				}
			}
			else if(mFinalWaypoint = true)
			{
                mRaceManager.RaceFinished(mDriverNumber);
			}
		}
	}

	public Vector3 GetChasePosition(DinoBehavior xPlayer)
	{
		if(xPlayer == null)
		{
			return Vector3.zero;
		}

		Vector3 vPlayerForward 	= PlayerManager.Get().PlayerBehavior.GetForwardVector();
		Vector3 vPlayerRight 	= PlayerManager.Get().PlayerBehavior.GetRightVector();

		Vector3 vPlayerPosition 	= PlayerManager.Get().PlayerBehavior.transform.position;
		float fPlayerSpeed 			= PlayerManager.Get().PlayerBehavior.GetSpeed();
		
		Vector3 vPlayerToDriver = transform.position - vPlayerPosition;
		vPlayerToDriver.Normalize();

		// The right vector is flipped toward the side of the player this driver is on, so it keeps
		// to that side.
		float fRightness = Vector3.Dot(vPlayerRight, vPlayerToDriver);
		if(fRightness < 0.0f)
		{
			vPlayerRight *= -1.0f;
		}

		// As mTakeDownTimer goes from 0 to 1 second, the side offset swings to the other side. At
		// 0.5 s it is zero.
		Vector3 vOffsetRightness = Vector3.Lerp(vPlayerRight, vPlayerRight * -1.0f, Mathf.Clamp(mTakeDownTimer, 0.0f, 1.0f));

		// The target leads the player by a tenth of its speed: at speed 10 it sits 1 unit ahead,
		// plus 0.75 units to the side.
		float fSpeedOffset = fPlayerSpeed * 0.1f;
		
		Vector3 vOffset = vOffsetRightness * 0.75f + (vPlayerForward * fSpeedOffset);

        mOffSetMag = vOffset.magnitude;

        Vector3 vPosition = xPlayer.transform.position + vOffset;

		Debug.DrawLine(transform.position, vPosition);

        return vPosition;
    }
	
 	void OnTriggerEnter(Collider other)
	{
		if(other == null || other.gameObject.layer != 14)
		{
			return;
		}
		
		// Only the player's dino collects these triggers, and AI drivers pass through them.
		if(mBehaviour == PlayerManager.Get().PlayerBehavior)
		{
			ControlSystem controlSystem = mDinoNav.GetControlSystem();
			if(controlSystem != null)
			{
				RaceWaypoint waypoint = other.gameObject.GetComponent<RaceWaypoint>();
				if(waypoint != null)
				{
					// A finish waypoint ends the race for this driver and is neither boosted nor
					// hidden.
					if(waypoint.FinishPoint)
					{
						mRaceManager.RaceFinished(mDriverNumber);
						return;
					}
					else
					{
                        MasterAudio.PlaySound("UI_Pickup_Boost");
					}
				}

                // Any matching trigger, waypoint or not, passes the 3.0 multiplier and 2.5
                // duration to SetBoost and is then hidden so it is taken once.
                controlSystem.SetBoost(mBoostMultiplier, mBoostDuration);

				other.gameObject.SetActive(false);
            }
		}
	}

    /// <summary>
    /// True while the dino's AI-interact flag, which Attack sets, is on.
    /// </summary>
    private bool mAttack
    {
        get
        {
            bool val=true;
            if (mBehaviour.IsAIInteract() == val)
            {
                return true;
            }
            return false;
        }
    }
	public void Attack()
	{
		// The flag is set only when it is off, so repeat calls change nothing.
		if(mAttack == false)
		{
			mBehaviour.SetAIInteract(true);
		}
	}

	public void ChaseUpdate()
	{
		DinoBehavior player = PlayerManager.Get().PlayerBehavior;

		// The player's own dino never runs chase logic.
		if(player == null || mBehaviour == player)
		{
			return;
		}

		if(mFinished)
		{
			return;
		}


		if(mAttack == false)
		{
			float checkDist = 3.5f;

			Vector3 currentPos 	= transform.position;
			Vector3 toPlayer 		= player.transform.position - currentPos;
			float dist 				= toPlayer.magnitude;
			bool bLetDownTimer = false;
			// The attack and takedown checks happen only within 3.5 units of the player.
			if(dist <= checkDist)
			{
				toPlayer.Normalize();

				float angle = Vector3.Angle(toPlayer, mBehaviour.GetForwardVector());

				if(angle < 30.0f)
				{
					float rand = UnityEngine.Random.Range(0.0f, 1.0f);
					// The chance of attacking rises as the player lines up ahead: certain at 0
					// degrees, about one half at 15 and none at 30.
					if(rand > angle/30.0f)
					{
						Attack();
					}
				}

				// A player off to the side, between 45 and 135 degrees, builds the takedown timer,
				// and any other frame resets it to 0.
				if(angle > 45.0f && angle < 135.0f)
				{
					Debug.DrawLine(transform.position, player.transform.position);
					bLetDownTimer = true;
				}
				
			}

			if(bLetDownTimer)
			{
				mTakeDownTimer += Time.deltaTime;
			}
			else
			{
				if(mTakeDownTimer > 0.0f)
				{
					mTakeDownTimer = 0.0f;
				}
			}
		}

		// This is checked again because Attack may have fired earlier this frame.
		if(mAttack == false)
		{
			Camera cam = Camera.main;
			if(cam == null)
			{
				return;
			}

			float speed = 12.5f;

			bool bCanSeePlayer = false;
			Vector3 vTargetPos = cam.transform.position + Vector3.Distance(cam.transform.position, PlayerManager.Get().PlayerBehavior.transform.position) * 0.75f * cam.transform.forward;

			Vector3 toCam = transform.position - cam.transform.position;
			// A negative dot means this dino is behind the camera. It then runs at three times the
			// base speed, 37.5, and otherwise at 1.25 times, 15.625.
			float fVisionDot = Vector3.Dot(cam.transform.forward, toCam);
			if(fVisionDot < 0.0f)
			{
				bCanSeePlayer = true;
			}

			float speedt = 0.0f;
			if(bCanSeePlayer)
				speedt = speed * 3.0f;
			else
				speedt = speed * 1.25f;

			mBehaviour.GetNavMeshAgent().speed = speedt;
			Debug.DrawLine(transform.position, mBehaviour.GetNavMeshAgent().transform.position);
		}
	}
}
