/*
 * The global state given to each paddock dino's StateMachine in DinoPaddockBehavior.Start.
 */
using UnityEngine;

public sealed class DinoPaddockGlobalState : State<DinoPaddockBehavior>, IState
{
	private DinoPaddockGlobalState()
	{
        DebugUtils.Log("DinoPaddockGlobalState Singleton created");
	}
    private static readonly DinoPaddockGlobalState mInstance = new DinoPaddockGlobalState();
    public static DinoPaddockGlobalState Get
    {
        get
        {
            return mInstance;
        }
    }

    public void EnterState(CalletorBehaviour behavior)
    {
        // Every callback here only casts the behaviour and starts no behaviour logic.
        CastBehaviorTo(behavior);
    }

    public void UpdateState(CalletorBehaviour behavior)
    {
        CastBehaviorTo(behavior);
    }

    public void ExitState(CalletorBehaviour behavior)
    {
        CastBehaviorTo(behavior);
    }
}
