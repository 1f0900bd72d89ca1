/*
 * Runs a dino's attract sequence. The behaviour is advanced on every update, and the dino goes
 * back to DinoIdleState when IsAttractAnimationFinished becomes true.
 */
using UnityEngine;

public sealed class DinoAttractState : State<DinoBehavior>, IState
{
	private DinoAttractState()
	{
	}
    private static readonly DinoAttractState mInstance = new DinoAttractState();
    public static DinoAttractState Get
    {
        get
        {
            return mInstance;
        }
    }

    public void EnterState(CalletorBehaviour behavior)
    {
        CastBehaviorTo(behavior);
        mBehavior.EnterAttract();
    }

    public void UpdateState(CalletorBehaviour behavior)
    {
        CastBehaviorTo(behavior);
        
        // Attract has no early stop: only the finished animation ends it.
        mBehavior.UpdateAttractMode();

        // The check comes after UpdateAttractMode, so the final frame is still updated before the
        // state changes.
        if (mBehavior.IsAttractAnimationFinished())
        {
            mBehavior.StateMachine.ChangeState(DinoIdleState.Get);
            return;
        }
    }

    public void ExitState(CalletorBehaviour behavior)
    {
        CastBehaviorTo(behavior);
        mBehavior.ExitAttract();
    }
}
