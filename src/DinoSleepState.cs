/*
 * Keeps a dino asleep with UpdateSleep until StopBehavior is set, then moves it to DinoWakeUpState
 * rather than directly to idle.
 */
using UnityEngine;

public sealed class DinoSleepState : State<DinoBehavior>, IState
{
	private DinoSleepState()
	{
	}
    private static readonly DinoSleepState mInstance = new DinoSleepState();
    public static DinoSleepState Get
    {
        get
        {
            return mInstance;
        }
    }

    public void EnterState(CalletorBehaviour behavior)
    {
        CastBehaviorTo(behavior);
        mBehavior.EnterSleep();
    }

    public void UpdateState(CalletorBehaviour behavior)
    {
        CastBehaviorTo(behavior);
        
        // A stop request always wakes the dino through the wake-up state, so the wake animation
        // plays before idle.
        if (mBehavior.StopBehavior)
        {
            mBehavior.StateMachine.ChangeState(DinoWakeUpState.Get);
						return;
        }

        mBehavior.UpdateSleep();
    }

    public void ExitState(CalletorBehaviour behavior)
    {
        CastBehaviorTo(behavior);
        mBehavior.ExitSleep();
    }
}
