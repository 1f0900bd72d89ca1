/*
 * Plays the wake-up animation that follows sleep. UpdateWakeUp runs until
 * IsWakeUpAnimationFinished, and then the dino returns to DinoIdleState.
 */
using UnityEngine;

public sealed class DinoWakeUpState : State<DinoBehavior>, IState
{
	private DinoWakeUpState()
	{
	}
    private static readonly DinoWakeUpState mInstance = new DinoWakeUpState();
    public static DinoWakeUpState Get
    {
        get
        {
            return mInstance;
        }
    }

    public void EnterState(CalletorBehaviour behavior)
    {
        CastBehaviorTo(behavior);
        mBehavior.EnterWakeUp();
    }

    public void UpdateState(CalletorBehaviour behavior)
    {
        CastBehaviorTo(behavior);

        // Finishing is checked before updating, so once the animation is done UpdateWakeUp is not
        // called again.
        if (mBehavior.IsWakeUpAnimationFinished())
        {
            mBehavior.StateMachine.ChangeState(DinoIdleState.Get);
						return;
        }

        mBehavior.UpdateWakeUp();
    }

    public void ExitState(CalletorBehaviour behavior)
    {
        CastBehaviorTo(behavior);
        mBehavior.ExitWakeUp();
    }
}
