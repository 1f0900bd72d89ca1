/*
 * Starting state for paddock dinos. Each update it checks the behaviour's flags in a fixed order:
 * sleep, eat, drink, then poke. It switches to the first matching state and stays idle if none are
 * set.
 */
using UnityEngine;

public sealed class DinoPaddockIdleState : State<DinoPaddockBehavior>, IState
{
    private DinoPaddockIdleState()
	{
        DebugUtils.Log("DinoPaddockIdleState Singleton created");
	}
    private static readonly DinoPaddockIdleState mInstance = new DinoPaddockIdleState();
    public static DinoPaddockIdleState Get
    {
        get
        {
            return mInstance;
        }
    }

    public void EnterState(CalletorBehaviour behavior)
    {
        CastBehaviorTo(behavior);
        mBehavior.EnterIdle();
    }

    public void UpdateState(CalletorBehaviour behavior)
    {
        CastBehaviorTo(behavior);

        // Sleep comes first. For example, with Sleep and Eat both set the dino sleeps, and the
        // exit from sleep then clears the eat request too.
        if (mBehavior.IsSleep())
        {
            mBehavior.StateMachine.ChangeState(DinoPaddockSleepState.Get);
            return;
        } 
        else if (mBehavior.IsEat())
        {
            mBehavior.StateMachine.ChangeState(DinoPaddockEatState.Get);
            return;
        }
        else if (mBehavior.IsDrink())
        {
            mBehavior.StateMachine.ChangeState(DinoPaddockDrinkState.Get);
            return;
        }
        else if (mBehavior.IsPoke())
        {
            // A poke while idle leads to the achieve state. A poke during sleep is handled by
            // DinoPaddockSleepState instead.
            mBehavior.StateMachine.ChangeState(DinoPaddockAchieveState.Get);
            return;
        }
    }

    public void ExitState(CalletorBehaviour behavior)
    {
        CastBehaviorTo(behavior);
        mBehavior.ExitIdle();
    }
}
