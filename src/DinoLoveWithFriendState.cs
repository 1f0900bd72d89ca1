/*
 * Runs love with a friend. UpdateLoveWithFriend is called each update while StopBehavior is false,
 * and the dino returns to DinoIdleState once it is set.
 */
using UnityEngine;

public sealed class DinoLoveWithFriendState : State<DinoBehavior>, IState
{
    private DinoLoveWithFriendState()
	{
	}
    private static readonly DinoLoveWithFriendState mInstance = new DinoLoveWithFriendState();
    public static DinoLoveWithFriendState Get
    {
        get
        {
            return mInstance;
        }
    }

    public void EnterState(CalletorBehaviour behavior)
    {
        CastBehaviorTo(behavior);
        mBehavior.EnterLoveWithFriend();
    }

    public void UpdateState(CalletorBehaviour behavior)
    {
        CastBehaviorTo(behavior);
        // StopBehavior is checked before any update, so the stop request takes effect on the same
        // update it is seen.
        if (mBehavior.StopBehavior)
        {
            mBehavior.StateMachine.ChangeState(DinoIdleState.Get);
        }
        else
            mBehavior.UpdateLoveWithFriend();
    }

    public void ExitState(CalletorBehaviour behavior)
    {
        CastBehaviorTo(behavior);
        mBehavior.ExitLoveWithFriend();
    }
}
