/*
 * Keeps a dino eating until StopBehavior is raised, then switches it back to DinoIdleState.
 */
using UnityEngine;

public sealed class DinoEatState : State<DinoBehavior>, IState
{
	private DinoEatState()
	{
	}
    private static readonly DinoEatState mInstance = new DinoEatState();
    public static DinoEatState Get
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
        CastBehaviorTo(behavior);
        // On the update where StopBehavior is seen, the return skips UpdateEat, so eating is not
        // advanced after the stop request.
        if (mBehavior.StopBehavior)
        {
            mBehavior.StateMachine.ChangeState(DinoIdleState.Get);
            return;
        }
        mBehavior.UpdateEat();
    }

    public void ExitState(CalletorBehaviour behavior)
    {
        CastBehaviorTo(behavior);
        mBehavior.ExitEat();
    }
}
