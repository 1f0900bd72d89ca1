/*
 * Walks a bug to the centre of the paddock recorded in EnterHeadToPaddock, and hands it back to
 * BugWanderState once it is within 5 units of that centre.
 */
using UnityEngine;

public sealed class BugHeadToPaddockState : State<BugBehavior>, IState
{
    BugHeadToPaddockState()
    {
    }

    static readonly BugHeadToPaddockState mInstance = new BugHeadToPaddockState();

    public static BugHeadToPaddockState Get
    {
        get { return mInstance; }
    }

    //---------------------------------------------------------------
    // IState Implementations
    //---------------------------------------------------------------

    public void EnterState(CalletorBehaviour behavior)
    {
        CastBehaviorTo(behavior);
        mBehavior.EnterHeadToPaddock();
    }

    public void UpdateState(CalletorBehaviour behavior)
    {
        CastBehaviorTo(behavior);
        mBehavior.UpdateHeadToPaddock();

        // Checked after this frame's move, so the transition uses the updated position.
        if(mBehavior.DidBugReachCenterOfThePaddock())
        {
            mBehavior.StateMachine.ChangeState(BugWanderState.Get);
            return;
        }
    }

    public void ExitState(CalletorBehaviour behavior)
    {
        CastBehaviorTo(behavior);
        mBehavior.ExitHeadToPaddock();
    }
}
