/*
 * The achieve state for a paddock dino. It is entered from DinoPaddockIdleState on a poke, and its
 * exit clears all of the behaviour's flags.
 */
using UnityEngine;

public sealed class DinoPaddockAchieveState : State<DinoPaddockBehavior>, IState
{
    private DinoPaddockAchieveState()
	{
        DebugUtils.Log("DinoPaddockAchieveState Singleton created");
	}
    private static readonly DinoPaddockAchieveState mInstance = new DinoPaddockAchieveState();
    public static DinoPaddockAchieveState Get
    {
        get
        {
            return mInstance;
        }
    }

    public void EnterState(CalletorBehaviour behavior)
    {
        CastBehaviorTo(behavior);
        mBehavior.EnterAchieve();
    }

    public void UpdateState(CalletorBehaviour behavior)
    {
        // This update makes no transition, so nothing in this class moves the dino out of the
        // state.
        CastBehaviorTo(behavior);
    }

    public void ExitState(CalletorBehaviour behavior)
    {
        CastBehaviorTo(behavior);
        mBehavior.ExitAchieve();
    }
}
