/*
 * Runs drinking until StopBehavior is set, then returns to DinoIdleState.
 */
using UnityEngine;

public sealed class DinoDrinkState : State<DinoBehavior>, IState
{
	private DinoDrinkState()
	{
	}
    /// <summary>
    /// These counters sit on the shared singleton, so every dino in this state uses the same two
    /// values. EnterState sets both back to zero each time any dino enters.
    /// </summary>
    private int iCount;
    private float fLastAnimPos;

    private static readonly DinoDrinkState mInstance = new DinoDrinkState();
    public static DinoDrinkState Get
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
        iCount = 0;
        fLastAnimPos = 0;
    }

    public void UpdateState(CalletorBehaviour behavior)
    {
        CastBehaviorTo(behavior);
        // StopBehavior is checked before UpdateDrink, so once it is set no further drink update
        // runs for this dino.
        if (mBehavior.StopBehavior)
        {
            mBehavior.StateMachine.ChangeState(DinoIdleState.Get);
            return;
        }
        mBehavior.UpdateDrink();
    }

    public void ExitState(CalletorBehaviour behavior)
    {
        CastBehaviorTo(behavior);
        mBehavior.ExitDrink();
    }
}
