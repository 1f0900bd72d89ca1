/*
 * Keeps a paddock dino asleep until a tap pokes it, then returns it to paddock idle. Its exit
 * stops all "Sleep" sounds and clears the flags.
 */
using UnityEngine;

public sealed class DinoPaddockSleepState : State<DinoPaddockBehavior>, IState
{
    private DinoPaddockSleepState()
	{
        DebugUtils.Log("DinoPaddockSleepState Singleton created");
	}
    private static readonly DinoPaddockSleepState mInstance = new DinoPaddockSleepState();
    public static DinoPaddockSleepState Get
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

        // The poke flag is set by DinoPaddockBehavior's tap handler. Sleep, Eat and Drink changing
        // here have no effect until the dino is poked.
        if (mBehavior.IsPoke())
        {
            mBehavior.StateMachine.ChangeState(DinoPaddockIdleState.Get);
            return;
        }
    }

    public void ExitState(CalletorBehaviour behavior)
    {
        CastBehaviorTo(behavior);
        mBehavior.ExitSleep();
    }
}
