/*
 * The lead-in to sleep. It plays the falling-asleep animation through UpdateSleepInto, then hands
 * over to DinoSleepState when IsSleepIntoAnimationFinished is true.
 */
using UnityEngine;

public sealed class DinoSleepIntoState : State<DinoBehavior>, IState
{
	private DinoSleepIntoState()
	{
	}
    private static readonly DinoSleepIntoState mInstance = new DinoSleepIntoState();
    public static DinoSleepIntoState Get
    {
        get
        {
            return mInstance;
        }
    }

    public void EnterState(CalletorBehaviour behavior)
    {
        CastBehaviorTo(behavior);
        mBehavior.EnterSleepInto();
    }

    public void UpdateState(CalletorBehaviour behavior)
    {
        CastBehaviorTo(behavior);

        // On the update where the animation has finished, the return skips UpdateSleepInto and
        // moves straight on.
        if (mBehavior.IsSleepIntoAnimationFinished())
        {
            mBehavior.StateMachine.ChangeState(DinoSleepState.Get);
						return;
        }
    
        mBehavior.UpdateSleepInto();
    }

    public void ExitState(CalletorBehaviour behavior)
    {
        CastBehaviorTo(behavior);
        mBehavior.ExitSleepInto();
    }
}
