/*
 * Global state that runs alongside a bug's current state. It does nothing on enter or exit, and
 * each frame it calls UpdateGlobal to keep the animator speed in step with the bug.
 */
using UnityEngine;

public sealed class BugGlobalState : State<BugBehavior>, IState
{
    BugGlobalState()
    {
    }

    /// <summary>
    /// One instance serves every bug state machine.
    /// </summary>
    static readonly BugGlobalState mInstance = new BugGlobalState();

    public static BugGlobalState Get
    {
        get { return mInstance; }
    }

    //---------------------------------------------------------------
    // IState Implementations
    //---------------------------------------------------------------
    
    public void EnterState(CalletorBehaviour behavior)
    {
        CastBehaviorTo(behavior);
    }

    public void UpdateState(CalletorBehaviour behavior)
    {
        CastBehaviorTo(behavior);
        mBehavior.UpdateGlobal();
    }

    public void ExitState(CalletorBehaviour behavior)
    {
        CastBehaviorTo(behavior);
    }

}
