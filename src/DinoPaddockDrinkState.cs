/*
 * The drink state for a paddock dino. It is reached from paddock idle when Drink is set, and its
 * exit clears every flag on the behaviour.
 */
using UnityEngine;

public sealed class DinoPaddockDrinkState : State<DinoPaddockBehavior>, IState
{
    private DinoPaddockDrinkState()
	{
        DebugUtils.Log("DinoPaddockDrinkState Singleton created");
	}
    private static readonly DinoPaddockDrinkState mInstance = new DinoPaddockDrinkState();
    public static DinoPaddockDrinkState Get
    {
        get
        {
            return mInstance;
        }
    }

    public void EnterState(CalletorBehaviour behavior)
    {
        CastBehaviorTo(behavior);
        mBehavior.EnterDrink();
    }

    public void UpdateState(CalletorBehaviour behavior)
    {
        // There is no transition check here, so this class never leaves the drink state on its
        // own.
        CastBehaviorTo(behavior);
    }

    public void ExitState(CalletorBehaviour behavior)
    {
        CastBehaviorTo(behavior);
        mBehavior.ExitDrink();
    }
}
