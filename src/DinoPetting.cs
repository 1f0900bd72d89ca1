/*
 * Petting state. UpdatePetting runs for as long as DinoPetting stays true, and the dino returns to
 * DinoIdleState once it is cleared.
 */
using UnityEngine;

public sealed class DinoPetting : State<DinoBehavior>, IState
{
	private DinoPetting()
	{
	}
    private static readonly DinoPetting mInstance = new DinoPetting();
    public static DinoPetting Get
    {
        get
        {
            return mInstance;
        }
    }

    public void EnterState(CalletorBehaviour behavior)
    {
        CastBehaviorTo(behavior);
        mBehavior.EnterPetting();
    }

    public void UpdateState(CalletorBehaviour behavior)
    {
        CastBehaviorTo(behavior);
        // This state ends when the flag is cleared, not when an animation finishes, so the flag's
        // owner controls how long petting lasts.
        if (!mBehavior.DinoPetting)
        {
            mBehavior.StateMachine.ChangeState(DinoIdleState.Get);
            return;
        }
        mBehavior.UpdatePetting();
    }

    public void ExitState(CalletorBehaviour behavior)
    {
        CastBehaviorTo(behavior);
        mBehavior.ExitPetting();
    }
}
