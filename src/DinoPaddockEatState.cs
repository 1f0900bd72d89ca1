/*
 * The eat state for a paddock dino. It is entered from paddock idle when Eat is set, and its exit
 * clears every flag on the behaviour.
 */
using UnityEngine;

public sealed class DinoPaddockEatState : State<DinoPaddockBehavior>, IState
{
    private DinoPaddockEatState()
	{
        DebugUtils.Log("DinoPaddockEatState Singleton created");
	}
    private static readonly DinoPaddockEatState mInstance = new DinoPaddockEatState();
    public static DinoPaddockEatState Get
    {
        get
        {
            return mInstance;
        }
    }

    public void EnterState(CalletorBehaviour behavior)
    {
        CastBehaviorTo(behavior);
        mBehavior.EnterEat();
    }

    public void UpdateState(CalletorBehaviour behavior)
    {
        // The update only casts the behaviour and never requests a state change.
        CastBehaviorTo(behavior);
    }

    public void ExitState(CalletorBehaviour behavior)
    {
        CastBehaviorTo(behavior);
        mBehavior.ExitEat();
    }
}
