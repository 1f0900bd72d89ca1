/*
 * Plays a nop animation. UpdateNopState runs until IsNopAnimationFinished, and then the dino goes
 * back to DinoIdleState.
 */
using UnityEngine;

public sealed class DinoNopState : State<DinoBehavior>, IState
{
    private DinoNopState()
	{
	}
    private static readonly DinoNopState mInstance = new DinoNopState();
    public static DinoNopState Get
    {
        get
        {
            return mInstance;
        }
    }

    public void EnterState(CalletorBehaviour behavior)
    {
        CastBehaviorTo(behavior);
        mBehavior.EnterNopState();
    }

    public void UpdateState(CalletorBehaviour behavior)
    {
        CastBehaviorTo(behavior);

        // On the update where the animation has finished, the return skips UpdateNopState.
        if (mBehavior.IsNopAnimationFinished())
        {
            mBehavior.StateMachine.ChangeState(DinoIdleState.Get);
						return;
        }
    
        mBehavior.UpdateNopState();
    }

    public void ExitState(CalletorBehaviour behavior)
    {
        CastBehaviorTo(behavior);
        mBehavior.ExitNopState();
    }
}
