/*
 * Plays the love behaviour. UpdateLove advances it each update until StopBehavior is set, which
 * sends the dino to DinoIdleState.
 */
using UnityEngine;

public sealed class DinoLoveState : State<DinoBehavior>, IState
{
    private DinoLoveState()
	{
	}
    private static readonly DinoLoveState mInstance = new DinoLoveState();
    public static DinoLoveState Get
    {
        get
        {
            return mInstance;
        }
    }

    public void EnterState(CalletorBehaviour behavior)
    {
        CastBehaviorTo(behavior);
        mBehavior.EnterLove();
    }

    public void UpdateState(CalletorBehaviour behavior)
    {
        CastBehaviorTo(behavior);
        // On the stopping update, UpdateLove is skipped, so the behaviour gets no last update
        // before the switch.
        if (mBehavior.StopBehavior)
        {
            mBehavior.StateMachine.ChangeState(DinoIdleState.Get);
        }
        else
            mBehavior.UpdateLove();
    }

    public void ExitState(CalletorBehaviour behavior)
    {
        CastBehaviorTo(behavior);
        mBehavior.ExitLove();
    }
}
