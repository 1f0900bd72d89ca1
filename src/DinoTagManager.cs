using UnityEngine;
using System;
using System.Collections.Generic;

// This is how a dino pos looks like
public class DinoPositionPair
{
	public DinoBehavior mDinoBehaviour;
	public Vector3 mDinoPosition;
	public DinoPositionPair()
	{
	}
	public DinoPositionPair(DinoBehavior behaviour, Vector3 position)
	{
		mDinoBehaviour = behaviour;
		mDinoPosition = position;
	}
}


// so I realised we basically need to manage the entire list.
// Trying to have an agent do this will end up in massive hacks.
// The reason: because each agent that wants to know about its friends, will
// have to poll them, and they will conflict with each other.
// so we have an independent manager here that takes care of assigning the
// follow roles.
// We don't care where they follow each other, we just care that everyone
// has a destination of the leader (nearest player)
// by doing this, they automatically all follow each other, and we have 
// no conflicts over who heard from who
public class DinoTagManager : CalletorBehaviour
{
    private static DinoTagManager sDinoTagManager;
    /// <summary>
    /// Order matters: after sorting, each dino's destination is a point behind the previous one, so
    /// the list order is the follow line.
    /// </summary>
    public List<DinoBehavior> mDinoBehaviourList;
    public float mPollWait = 1.0f;
	public float ResortDelay = 10.0f;
	public float mWarpRange = 10.0f;
	
    private float mPollTimer;
	private float mResortTimer;
	public Vector3 mPlayerPosition = Vector3.zero;
	public float DinoFollowRange = 4.0f;
	public GameObject OnTogglePFX;
	
	bool mInitialising = false;
	bool mDestroying = false;
	bool mGameStarted = false;
	
	
	// list of dinosaurs and their previous positions on the paddock.
	List<DinoPositionPair> mDinoReturnPosition = new List<DinoPositionPair>();
	
	public static DinoTagManager Get()
	{
		return sDinoTagManager;
	}
    /// <summary>
    /// Starts disabled; enabling via ToggleDinoTag runs OnEnable, which begins a tag session.
    /// </summary>
    protected override void Awake()
    {
        base.Awake();
        sDinoTagManager = this;
		enabled = false;
    }
	void Start ()
	{
	}
	
	void Update ()
	{
	
		if (StorybookManager.Get.GetStorybookMode()) {
			return;
		}

		if (PlayerManager.Player != null)
		{
			mPlayerPosition = PlayerManager.Player.transform.position;
		}
		
		// While initialising, only the player position is tracked; followers are left alone until
		// GameOn finishes.
		if(mInitialising)
		{
			return;
		}
		
		mResortTimer -= Time.deltaTime;
		mPollTimer-= Time.deltaTime;
        if (mPollTimer < 0.0f)
        {
			if(mResortTimer < 0.0f)
			{
			    mDinoBehaviourList.Sort(SortDinoFunc);
				mResortTimer = ResortDelay;
			}	
			// The first dino in the list gets Vector3.zero as its destination, as no dino precedes
			// it.
			Vector3 followposition = Vector3.zero;
			
			foreach(DinoBehavior thisdino in mDinoBehaviourList)
			{
				if(thisdino != null)
				{
					// The player's own dino is never steered, but its position still sets the
					// follow point for the next dino.
					if(thisdino != PlayerManager.Get().PlayerBehavior)
					{
						thisdino.GetNavMeshAgent().destination = followposition;
					}
					
					AlignNavMeshAgentWithTerrain alignscript = thisdino.gameObject.GetComponentInChildren<AlignNavMeshAgentWithTerrain>();
					
					if(alignscript != null)
					{
						// Follow point is DinoFollowRange behind the dino's facing, e.g. 4 units
						// back with the default. A dino without the align script leaves the
						// previous follow point for the next dino.
						followposition = thisdino.transform.position + alignscript.gameObject.transform.forward * -DinoFollowRange;
					}
				}
				
			}
			
            mPollTimer = mPollWait;
        }
	}
	
	void OnEnable() 
	{
		if (PlayerManager.Player != null)
		{
			mPlayerPosition = PlayerManager.Player.transform.position;
		}
		
		mInitialising = true;
		
		foreach(AgentBehavior agent in AgentBehavior.sAgentBehaviourList)
		{
			DinoBehavior thisagent = agent as DinoBehavior;
			if(thisagent != null)
			{
				mDinoBehaviourList.Add(thisagent);
			}
		}
		
		mPollTimer = mPollWait; 

		// GameOn is delayed by 0.25 s, and mInitialising holds Update off until then.
		Invoke("GameOn",0.25f);
		
	}
// i'm loathe to use Vector3 position, but I just don't know what else
// to pass because of the Invoke limitation
	public void BroadcastPosition(Vector3 ItPosition)
	{
		foreach(DinoBehavior thisagent in mDinoBehaviourList)
		{
			if(thisagent != PlayerManager.Get().PlayerBehavior)
			{
				thisagent.StateMachine.ChangeState(DinoIdleState.Get);
			}
		}
		
	}
	void OnDisable()
	{
		// tag is turned off, set all dinos to Idle
		if(!mDestroying)
		{
			foreach(DinoBehavior thisagent in mDinoBehaviourList)
			{
			if(thisagent != PlayerManager.Get().PlayerBehavior)
			{
				thisagent.StateMachine.ChangeState(DinoIdleState.Get);
			}
		}
			// Runs after the idle change so the dinos are returned to their saved paddock spots.
			WarpDinosOut();
		}
		// Cleared every time, since OnEnable appends to the same list.
		mDinoBehaviourList.Clear();
	}
	
	void OnDestroy()
	{
		// this one will get rid of getting the error if we stop playing the
		// game in unity..........
		         
		mDestroying = true;
	}
	
	void WarpDinosIn()
	{
		mDinoReturnPosition = new List<DinoPositionPair>();
		
		foreach(DinoBehavior dinobehaviour in mDinoBehaviourList)
		{
			if(dinobehaviour == PlayerManager.Get().PlayerBehavior)
			{
				continue;
			}
			
			dinobehaviour.SetBehaviorMove(true);
			
			mDinoReturnPosition.Add(new DinoPositionPair(dinobehaviour, dinobehaviour.transform.position));
			// get the player position and work out which direction to warp in
			Vector3 direction = mPlayerPosition - dinobehaviour.transform.position;
			direction.Normalize();
			
			direction *= -mWarpRange;
			
			Vector3 warpdirection = direction + mPlayerPosition;
			// The ray starts high above that point so it hits the ground below; if nothing is hit
			// the dino is not warped but its return position is still recorded.
			warpdirection.y = 1000.0f;
			RaycastHit hitinfo;
			Ray theray = new Ray (warpdirection, Vector3.down);
			if (Physics.Raycast(theray, out hitinfo, Mathf.Infinity))
			{
				warpdirection = hitinfo.point;
				// add some vertical offset
				warpdirection += Vector3.up * 0.25f;
				
				if(OnTogglePFX != null)
				{
					Instantiate(OnTogglePFX,warpdirection,Quaternion.identity);
				}
				dinobehaviour.GetNavMeshAgent().Warp(warpdirection);
				
				DebugUtils.Log("Warped in.... "+dinobehaviour.name);
			
			}

		}
	}
	void WarpDinosOut()
	{
		foreach(DinoPositionPair Dinopair in mDinoReturnPosition)
		{
			if(Dinopair.mDinoBehaviour != null)
			{
				if(OnTogglePFX != null)
				{
					Instantiate(OnTogglePFX,Dinopair.mDinoBehaviour.transform.position,Quaternion.identity);
				}
				Dinopair.mDinoBehaviour.GetNavMeshAgent().Warp(Dinopair.mDinoPosition);
				Dinopair.mDinoBehaviour.SetBehaviorMove(false);
			}
		}
	}
	
	public void GameOn()
	{
		WarpDinosIn();
		
		// Sorted after warping so the order uses the new positions near the player.
		mDinoBehaviourList.Sort(SortDinoFunc);
		
		BroadcastPosition(mPlayerPosition);
		mInitialising = false;
	}



	
	/// <summary>
	/// Orders dinos by squared distance to the player, nearest first; nulls sort to the front. The
	/// difference is clamped to -1, 0 or 1 so small distances don't truncate to 0 when cast to int.
	/// </summary>
	public int SortDinoFunc(AgentBehavior a, AgentBehavior b)
    {
        if (a == null)
        {
            if (b == null)
            {
                return 0;
            }
            return -1;
        }

        if (b == null)
        {
            return 1;
        }
		


        float objectXEvaluated = (mPlayerPosition - a.transform.position).sqrMagnitude;
        float objectXOther = (mPlayerPosition - b.transform.position).sqrMagnitude;

        float floatDifference = objectXEvaluated - objectXOther;

        if (floatDifference > 0)
        {
            floatDifference = 1;
        }
        else if (floatDifference < 0)
        {
            floatDifference = -1;
        }

        return (int)floatDifference;
    }

	public void ToggleDinoTag()
	{
	
		enabled = !enabled;
		
	}
}
