/*
 * Follow state for a bug: each frame it runs BugBehavior's follow logic, and it switches to
 * BugHeadToPaddockState once the bug is inside the followed dino's paddock and
 * BugJustGetIntoThePaddock is true.
 */
using UnityEngine;

public sealed class BugFollowState : State<BugBehavior>, IState
{
    BugFollowState()
    {
    }

    /// <summary>
    /// A single shared instance; each method casts the behaviour passed in before using mBehavior.
    /// </summary>
    static readonly BugFollowState mInstance = new BugFollowState();

    public static BugFollowState Get
    {
        get { return mInstance; }
    }

    //---------------------------------------------------------------
    // IState Implementations
    //---------------------------------------------------------------
    
    public void EnterState(CalletorBehaviour behavior)
    {
        CastBehaviorTo(behavior);       
        mBehavior.EnterFollow();
    }

    public void UpdateState(CalletorBehaviour behavior)
    {
        CastBehaviorTo(behavior);

        mBehavior.UpdateFollow();

        if (mBehavior.IsBugOutOfThePaddock() == false &&
            mBehavior.BugJustGetIntoThePaddock == true)
        {
            mBehavior.StateMachine.ChangeState(BugHeadToPaddockState.Get);
            return;
        }

 
    }

    public void ExitState(CalletorBehaviour behavior)
    {
        CastBehaviorTo(behavior);
        mBehavior.ExitFollow();

    }
}
