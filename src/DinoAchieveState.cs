/*
 * Plays a dino's achievement sequence as a shared singleton state. Entering and exiting pass
 * through to the DinoBehavior, and each update advances the sequence. Once IsAchievementAnimDone
 * reports true, the machine returns to DinoIdleState.
 */
using UnityEngine;

public sealed class DinoAchieveState : State<DinoBehavior>, IState
{
    private DinoAchieveState()
	{
	}
    /// <summary>
    /// The one instance serves every dino, so nothing specific to one dino may be stored on it.
    /// </summary>
    private static readonly DinoAchieveState mInstance = new DinoAchieveState();
    public static DinoAchieveState Get
    {
        get
        {
            return mInstance;
        }
    }

    public void EnterState(CalletorBehaviour behavior)
    {
        CastBehaviorTo(behavior);
        mBehavior.EnterAchieve();
    }

    public void UpdateState(CalletorBehaviour behavior)
    {
        CastBehaviorTo(behavior);
        mBehavior.UpdateAchieve();

        // UpdateAchieve runs before this check, so the update on which the animation completes is
        // still applied.
        if (mBehavior.IsAchievementAnimDone())
        {
            mBehavior.StateMachine.ChangeState(DinoIdleState.Get);
						return;
        }
    }

    public void ExitState(CalletorBehaviour behavior)
    {
        CastBehaviorTo(behavior);
        mBehavior.ExitAchieve();
    }
}
