/*
 * Moves the dino. It returns to DinoIdleState when IsIdle reports true, and switches to
 * DinoWaitingToSailBoatState when a river ride starts. Otherwise UpdateMove runs.
 */
using UnityEngine;

public sealed class DinoMoveState : State<DinoBehavior>, IState
{
	private DinoMoveState()
	{
	}
    private static readonly DinoMoveState mInstance = new DinoMoveState();
    public static DinoMoveState Get
    {
        get
        {
            return mInstance;
        }
    }

    public void EnterState(CalletorBehaviour behavior)
    {
        CastBehaviorTo(behavior);
        mBehavior.EnterMove();
    }

    public void UpdateState(CalletorBehaviour behavior)
    {
        CastBehaviorTo(behavior);
        // IsIdle is checked before IsRiverRide, so a dino that is both idle and on a river ride
        // goes to idle first. The river ride is then picked up again by DinoIdleState.
        if (mBehavior.IsIdle())
        {
            mBehavior.StateMachine.ChangeState(DinoIdleState.Get);
        }
        else if (mBehavior.IsRiverRide)
        {
            mBehavior.StateMachine.ChangeState(DinoWaitingToSailBoatState.Get);
        }
        else
        {
            mBehavior.UpdateMove();
        }
    }

    public void ExitState(CalletorBehaviour behavior)
    {
        CastBehaviorTo(behavior);
        mBehavior.ExitMove();
    }
}
