/*
 * Default state for a bug. While wandering it checks, in this order, whether to follow a nearby
 * friendly player, return to its paddock while waiting, or flee an unfriendly player within 2
 * units; the first check that matches changes the state.
 */
using UnityEngine;

public sealed class BugWanderState : State<BugBehavior>, IState
{
    BugWanderState()
    {
    }

    static readonly BugWanderState mInstance = new BugWanderState();

    public static BugWanderState Get
    {
        get { return mInstance; }
    }

    //---------------------------------------------------------------
    // IState Implementations
    //---------------------------------------------------------------
    
    public void EnterState(CalletorBehaviour behavior)
    {
        CastBehaviorTo(behavior);        
        mBehavior.EnterWandering();
    }

    public void UpdateState(CalletorBehaviour behavior)
    {
        CastBehaviorTo(behavior);

        // Only the wandering movement depends on active; the transition checks below run either
        // way.
        if (mBehavior.active == true)
        {
                mBehavior.UpdateWandering();
        }

        // Follow and flee share the 2-unit distance and the friend flag decides between them, so
        // at most one of the two applies.
        if (mBehavior.IsPlayerCloseToFollow() && mBehavior.IsPlayerMyFriend())
        {
            mBehavior.StateMachine.ChangeState(BugFollowState.Get);
            return;
        }

        if(mBehavior.IsBugOutOfThePaddock() && mBehavior.IsBugWaitingPlayer)
        {
            mBehavior.StateMachine.ChangeState(BugHeadToPaddockState.Get);
            return;
        }

        if (mBehavior.IsPlayerCloseToFlee() && !mBehavior.IsPlayerMyFriend())
        {
            mBehavior.StateMachine.ChangeState(BugFleeState.Get);
            return;
        }
    }

    public void ExitState(CalletorBehaviour behavior)
    {
        CastBehaviorTo(behavior);
        mBehavior.ExitWandering();
    }
}
