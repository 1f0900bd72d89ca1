/*
 * Plays an interaction. The dino goes back to DinoIdleState when the animation finishes, or turns
 * into DinoAboutTurnState if IsAboutTurn reports true first.
 */
using UnityEngine;

public sealed class DinoInteractState : State<DinoBehavior>, IState
{
    private DinoInteractState()
	{
	}
    private static readonly DinoInteractState mInstance = new DinoInteractState();
    public static DinoInteractState Get
    {
        get
        {
            return mInstance;
        }
    }

    public void EnterState(CalletorBehaviour behavior)
    {
        CastBehaviorTo(behavior);
        mBehavior.EnterInteract();
    }

    public void UpdateState(CalletorBehaviour behavior)
    {
        CastBehaviorTo(behavior);

		// The finished animation is checked first, so if both conditions hold, the dino goes to
		// idle rather than turning.
		if (mBehavior.IsInteractAnimationFinished())
        {
			mBehavior.StateMachine.ChangeState(DinoIdleState.Get);
            return;
        }
		else if (mBehavior.IsAboutTurn())
		{
			mBehavior.StateMachine.ChangeState(DinoAboutTurnState.Get);
			return;
		}
    }

    public void ExitState(CalletorBehaviour behavior)
    {
        CastBehaviorTo(behavior);
        // ExitInteract is told whether an about-turn is pending. This is worked out from
        // IsAboutTurn at exit time.
        mBehavior.ExitInteract(!mBehavior.IsAboutTurn());
    }
}
