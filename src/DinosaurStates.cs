/*
 * Each state below is a single shared object that drives a DinoBehavior through its state machine.
 * Enter, Update and Exit each call CastBehaviorTo on the passed CalletorBehaviour before using
 * mBehavior, because one instance serves every dino. Update methods read flags on the behavior and
 * pick the next state with StateMachine.ChangeState. The main cycles are: race and its three
 * reactions; about-turn to flee to idle; wandering and moving back to the paddock; and meeting a
 * friend, then following the leader.
 */
using UnityEngine;

public sealed class DinoSlideState : State<DinoBehavior>, IState
{
	/// <summary>
	/// The private constructor and the static readonly field allow only one DinoSlideState, reached
	/// through Get, so this log line runs once, not once per dino.
	/// </summary>
	private DinoSlideState()
	{
		DebugUtils.Log("DinoSlideState Singleton created");
	}
	
	private static readonly DinoSlideState mInstance = new DinoSlideState();

	public static DinoSlideState Get
	{
		get
		{
			return mInstance;
		}
	}
	
	public void EnterState(CalletorBehaviour behavior)
	{
		CastBehaviorTo(behavior);
		mBehavior.EnterSlide();
	}
	
	public void UpdateState(CalletorBehaviour behavior)
	{
		CastBehaviorTo(behavior);
		mBehavior.UpdateSlide();
		// UpdateSlide runs before the check, so the last slide update still happens in the frame
		// where IsSlide turns false and the dino drops back to idle.
		if(!mBehavior.IsSlide())
		{
			mBehavior.StateMachine.ChangeState(DinoIdleState.Get);
		}
	}
	
	public void ExitState(CalletorBehaviour behavior)
	{
		CastBehaviorTo(behavior);
		mBehavior.ExitSlide();
	}
}

/// <summary>
/// Racing is the hub state: interact, failed and succeed each hand control back here when their
/// animation finishes.
/// </summary>
public sealed class DinoAIRacerState : State<DinoBehavior>, IState
{
	private DinoAIRacerState()
	{
		DebugUtils.Log("DinoAIRacerState Singleton created");
	}
	
	private static readonly DinoAIRacerState mInstance = new DinoAIRacerState();

	public static DinoAIRacerState Get
	{
		get
		{
			return mInstance;
		}
	}
	
	public void EnterState(CalletorBehaviour behavior)
	{
		CastBehaviorTo(behavior);
		mBehavior.EnterRace();
	}
	
	public void UpdateState(CalletorBehaviour behavior)
	{
		CastBehaviorTo(behavior);
		mBehavior.UpdateRace();
		// The order of these checks sets priority. Leaving the race beats interact, interact beats
		// failed, and failed beats succeed. Each branch returns, so at most one state change is
		// requested per update.
		if(!mBehavior.IsAIRaceDriver())
		{
			DebugUtils.Log("Race FINISHED Returning to WanderingState");
			mBehavior.StateMachine.ChangeState(DinoWanderingInPaddock.Get);
			return;
		}
		if (mBehavior.IsAIInteract())
        {
            mBehavior.StateMachine.ChangeState(DinoAIInteractState.Get);
            return;
        }
		if (mBehavior.IsAIFailed())
        {
            mBehavior.StateMachine.ChangeState(DinoAIFailedState.Get);
            return;
        }
		if (mBehavior.IsAISucceed())
        {
            mBehavior.StateMachine.ChangeState(DinoAISucceedState.Get);
            return;
        }
	}
	
	public void ExitState(CalletorBehaviour behavior)
	{
		CastBehaviorTo(behavior);
		mBehavior.ExitRace();
	}
}

/// <summary>
/// A short reaction inside a race that lasts until its animation ends.
/// </summary>
public sealed class DinoAIInteractState : State<DinoBehavior>, IState
{
	private DinoAIInteractState()
	{
		DebugUtils.Log("DinoAIInteractState Singleton created");
	}
	
	private static readonly DinoAIInteractState mInstance = new DinoAIInteractState();
	
	public static DinoAIInteractState Get
	{
		get
		{
			return mInstance;
		}
	}
	
	public void EnterState(CalletorBehaviour behavior)
	{
		CastBehaviorTo(behavior);
		mBehavior.EnterAIInteract();
	}
	
	public void UpdateState(CalletorBehaviour behavior)
	{
		CastBehaviorTo(behavior);
		// There is no return after the change, so UpdateAIInteract still runs once in the frame
		// where the animation finishes. The failed and succeed states below do the same.
		if (mBehavior.IsAIInteractAnimationFinished())
		{
			mBehavior.StateMachine.ChangeState(DinoAIRacerState.Get);
		}
		mBehavior.UpdateAIInteract();
	}
	
	public void ExitState(CalletorBehaviour behavior)
	{
		CastBehaviorTo(behavior);
		mBehavior.ExitAIInteract();
	}
}

/// <summary>
/// Race reaction for a failure. It returns to racing when the failed animation ends.
/// </summary>
public sealed class DinoAIFailedState : State<DinoBehavior>, IState
{
	private DinoAIFailedState()
	{
		DebugUtils.Log("DinoAIFailedState Singleton created");
	}
	
	private static readonly DinoAIFailedState mInstance = new DinoAIFailedState();
	
	public static DinoAIFailedState Get
	{
		get
		{
			return mInstance;
		}
	}
	
	public void EnterState(CalletorBehaviour behavior)
	{
		CastBehaviorTo(behavior);
		mBehavior.EnterAIFailed();
	}
	
	public void UpdateState(CalletorBehaviour behavior)
	{
		CastBehaviorTo(behavior);
		if (mBehavior.IsAIFailedAnimationFinished())
		{
			mBehavior.StateMachine.ChangeState(DinoAIRacerState.Get);
		}
		mBehavior.UpdateAIFailed();
	}
	
	public void ExitState(CalletorBehaviour behavior)
	{
		CastBehaviorTo(behavior);
		mBehavior.ExitAIFailed();
	}
}

/// <summary>
/// Race reaction for a success. It returns to racing when the succeed animation ends.
/// </summary>
public sealed class DinoAISucceedState : State<DinoBehavior>, IState
{
	private DinoAISucceedState()
	{
		DebugUtils.Log("DinoAISucceedState Singleton created");
	}
	
	private static readonly DinoAISucceedState mInstance = new DinoAISucceedState();
	
	public static DinoAISucceedState Get
	{
		get
		{
			return mInstance;
		}
	}
	
	public void EnterState(CalletorBehaviour behavior)
	{
		CastBehaviorTo(behavior);
		mBehavior.EnterAISucceed();
	}
	
	public void UpdateState(CalletorBehaviour behavior)
	{
		CastBehaviorTo(behavior);
		if (mBehavior.IsAISucceedAnimationFinished())
		{
			mBehavior.StateMachine.ChangeState(DinoAIRacerState.Get);
		}
		mBehavior.UpdateAISucceed();
	}
	
	public void ExitState(CalletorBehaviour behavior)
	{
		CastBehaviorTo(behavior);
		mBehavior.ExitAISucceed();
	}
}

/// <summary>
/// Recoil plays an animation and then settles to idle.
/// </summary>
public sealed class DinoRecoilState : State<DinoBehavior>, IState
{
	private DinoRecoilState()
	{
		
	}
	
	private static readonly DinoRecoilState mInstance = new DinoRecoilState();

	public static DinoRecoilState Get
	{
		get
		{
			return mInstance;
		}
	}
	
	public void EnterState(CalletorBehaviour behavior)
	{
		CastBehaviorTo(behavior);
		mBehavior.EnterRecoil();
	}
	
	public void UpdateState(CalletorBehaviour behavior)
	{
		CastBehaviorTo(behavior);
		// Unlike the race reactions, this returns right after switching, so UpdateRecoil is
		// skipped in the frame where the animation ends.
		if (mBehavior.IsRecoilAnimationFinished())
		{
			mBehavior.StateMachine.ChangeState(DinoIdleState.Get);
			return;
		}
		mBehavior.UpdateRecoil();
	}
	
	public void ExitState(CalletorBehaviour behavior)
	{
		CastBehaviorTo(behavior);
		mBehavior.ExitRecoil();
	}
}

/// <summary>
/// About-turn does no per-frame work. It only waits for its animation, then hands over to flee.
/// </summary>
public sealed class DinoAboutTurnState : State<DinoBehavior>, IState
{
	private DinoAboutTurnState()
	{
		
	}
	
	private static readonly DinoAboutTurnState mInstance = new DinoAboutTurnState();

	public static DinoAboutTurnState Get
	{
		get
		{
			return mInstance;
		}
	}
	
	public void EnterState(CalletorBehaviour behavior)
	{
		CastBehaviorTo(behavior);
		mBehavior.EnterAboutTurn();
	}
	
	public void UpdateState(CalletorBehaviour behavior)
	{
		CastBehaviorTo(behavior);
		if (mBehavior.IsAboutTurnAnimationFinished())
		{
			mBehavior.StateMachine.ChangeState(DinoFleeState.Get);
			return;
		}
	}
	
	public void ExitState(CalletorBehaviour behavior)
	{
		CastBehaviorTo(behavior);
		mBehavior.ExitAboutTurn();
	}
}

/// <summary>
/// Flee logs on every update as well as on enter and exit.
/// </summary>
public sealed class DinoFleeState : State<DinoBehavior>, IState
{
	private DinoFleeState()
	{
		
	}
	
	private static readonly DinoFleeState mInstance = new DinoFleeState();

	public static DinoFleeState Get
	{
		get
		{
			return mInstance;
		}
	}
	
	public void EnterState(CalletorBehaviour behavior)
	{
		CastBehaviorTo(behavior);
		mBehavior.EnterDinoFleeState();
		DebugUtils.Log("FleeState Start");
	}
	
	public void UpdateState(CalletorBehaviour behavior)
	{
		CastBehaviorTo(behavior);
		DebugUtils.Log("FleeState Update");
		// Fleeing lasts until the behavior reports that its flee timer has expired, then the dino
		// goes back to idle.
		if(mBehavior.IsFleeTimerExpired())
		{
			mBehavior.StateMachine.ChangeState(DinoIdleState.Get);
			return;
		}
		mBehavior.UpdateDinoFleeState();
	}
	
	public void ExitState(CalletorBehaviour behavior)
	{
		DebugUtils.Log("FleeState Exit");
		CastBehaviorTo(behavior);
		mBehavior.ExitDinoFleeState();
	}
}

/// <summary>
/// Wandering is the resting state for NPC dinos in the paddock.
/// </summary>
public sealed class DinoWanderingInPaddock : State<DinoBehavior>, IState
{
	private DinoWanderingInPaddock()
	{}
	
	private static readonly DinoWanderingInPaddock mInstance = new DinoWanderingInPaddock();

	public static DinoWanderingInPaddock Get
	{
		get
		{
			return mInstance;
		}
	}
	
	public void EnterState(CalletorBehaviour behavior)
	{
		CastBehaviorTo(behavior);
		mBehavior.EnterDinoWanderingInPaddock();
	}
	
	public void UpdateState(CalletorBehaviour behavior)
	{
		CastBehaviorTo(behavior);
		// The checks run in this order: a dino that is not an NPC goes to idle, then race driving,
		// then love behavior, then leaving the safe area. Only a dino that passes all four keeps
		// wandering.
		if (!mBehavior.IsNPC)
		{
			mBehavior.StateMachine.ChangeState(DinoIdleState.Get);
			return;
		}

		if (mBehavior.IsAIRaceDriver ())
		{
			mBehavior.StateMachine.ChangeState(DinoAIRacerState.Get);
			return;
		}
		
		if(mBehavior.LoveBehavior)
		{
			mBehavior.StateMachine.ChangeState(NPCMeetsFriend.Get);
			return;
		}

		// A dino outside the safe area walks back toward the paddock rather than wandering.
		if(!mBehavior.IsDinoInSafeArea())
		{
			mBehavior.StateMachine.ChangeState(DinoMoveToPaddock.Get);
			return;
		}
		
		mBehavior.UpdateDinoWanderingInPaddock();
	}
	
	public void ExitState(CalletorBehaviour behavior)
	{
		CastBehaviorTo(behavior);
		mBehavior.ExitDinoWanderingInPaddock();
	}
}

/// <summary>
/// Walking back toward the paddock ends on love behavior or when the player is close to the
/// paddock.
/// </summary>
public sealed class DinoMoveToPaddock : State<DinoBehavior>, IState
{
	private DinoMoveToPaddock()
	{
		
	}
	
	private static readonly DinoMoveToPaddock mInstance = new DinoMoveToPaddock();
	
	public static DinoMoveToPaddock Get
	{
		get
		{
			return mInstance;
		}
	}
	
	public void EnterState(CalletorBehaviour behavior)
	{
		CastBehaviorTo(behavior);
		mBehavior.EnterDinoMoveToPaddock();
	}
	
	public void UpdateState(CalletorBehaviour behavior)
	{
		CastBehaviorTo(behavior);
		if(mBehavior.LoveBehavior)
		{
			mBehavior.StateMachine.ChangeState(NPCMeetsFriend.Get);
			return;
		}
		// The return to wandering depends on IsPlayerCloseToPaddock, not on where this dino is.
		if(mBehavior.IsPlayerCloseToPaddock())
		{
			mBehavior.StateMachine.ChangeState(DinoWanderingInPaddock.Get);
			return;
		}
		mBehavior.UpdateDinoMoveToPaddock();
	}
	
	public void ExitState(CalletorBehaviour behavior)
	{
		CastBehaviorTo(behavior);
		mBehavior.ExitDinoMoveToPaddock();
	}
}

/// <summary>
/// Warping lasts one update. EnterWarpToPaddock runs on entry, and the first update requests
/// wandering.
/// </summary>
public sealed class DinoWarpToPaddock : State<DinoBehavior>, IState
{
	private DinoWarpToPaddock()
	{
		
	}
	
	private static readonly DinoWarpToPaddock mInstance = new DinoWarpToPaddock();
	
	public static DinoWarpToPaddock Get
	{
		get
		{
			return mInstance;
		}
	}
	
	public void EnterState(CalletorBehaviour behavior)
	{
		CastBehaviorTo(behavior);
		mBehavior.EnterWarpToPaddock();
	}
	
	public void UpdateState(CalletorBehaviour behavior)
	{
		CastBehaviorTo(behavior);
		// The switch to wandering is requested first, and UpdateWarpToPaddock is still called
		// after it in the same call.
		mBehavior.StateMachine.ChangeState(DinoWanderingInPaddock.Get);
		mBehavior.UpdateWarpToPaddock();
	}
	
	public void ExitState(CalletorBehaviour behavior)
	{
		CastBehaviorTo(behavior);
		mBehavior.ExitWarpToPaddock();
	}
}

/// <summary>
/// Following the leader is the state that NPCMeetsFriend hands over to once StopBehavior is set.
/// </summary>
public sealed class DinoFollowLeader : State<DinoBehavior>, IState
{
	private DinoFollowLeader()
	{
		
	}
	
	private static readonly DinoFollowLeader mInstance = new DinoFollowLeader();
	
	public static DinoFollowLeader Get
	{
		get
		{
			return mInstance;
		}
	}
	
	public void EnterState(CalletorBehaviour behavior)
	{
		CastBehaviorTo(behavior);
		mBehavior.EnterFollowFriend();
	}
	
	public void UpdateState(CalletorBehaviour behavior)
	{
		CastBehaviorTo(behavior);
		// As in wandering, a dino that is not an NPC leaves for idle before any other check.
		if (!mBehavior.IsNPC)
		{
			mBehavior.StateMachine.ChangeState(DinoIdleState.Get);
			return;
		}
		if(mBehavior.LoveBehavior)
		{
			mBehavior.StateMachine.ChangeState(NPCMeetsFriend.Get);
			return;
		}
		// Following ends once the dino is inside the paddock, and control passes to the
		// move-to-paddock state.
		if(mBehavior.IsInsidePaddock())
		{
			mBehavior.StateMachine.ChangeState(DinoMoveToPaddock.Get);
			return;
		}
		
		mBehavior.UpdateFollowFriend();
	}
	
	public void ExitState(CalletorBehaviour behavior)
	{
		CastBehaviorTo(behavior);
		mBehavior.ExitFollowFriend();
	}
}

/// <summary>
/// Love behavior leads here from wandering, moving to the paddock or following.
/// </summary>
public sealed class NPCMeetsFriend : State<DinoBehavior>, IState
{
	private NPCMeetsFriend()
	{
		
	}
	
	private static readonly NPCMeetsFriend mInstance = new NPCMeetsFriend();
	
	public static NPCMeetsFriend Get
	{
		get
		{
			return mInstance;
		}
	}
	
	public void EnterState(CalletorBehaviour behavior)
	{
		CastBehaviorTo(behavior);
		mBehavior.EnterNPCMeetsFriend();
	}
	
	public void UpdateState(CalletorBehaviour behavior)
	{
		CastBehaviorTo(behavior);
		// The meeting runs until StopBehavior is set, then the dino follows the leader. Because
		// following sends love behavior back here, the two states can alternate while LoveBehavior
		// stays true.
		if(mBehavior.StopBehavior)
		{
			mBehavior.StateMachine.ChangeState(DinoFollowLeader.Get);
			return;
		}
		mBehavior.UpdateNPCMeetsFriend();
	}
	
	public void ExitState(CalletorBehaviour behavior)
	{
		CastBehaviorTo(behavior);
		mBehavior.ExitNPCMeetsFriend();
	}
}
