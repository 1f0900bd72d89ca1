/*
 * Reached when the boat arrives at a station. It enters the waiting-sailing behaviour and leaves
 * on its first update.
 */
using UnityEngine;

public sealed class DinoWaitingSailingState : State<DinoBehavior>, IState
{
	private DinoWaitingSailingState()
	{
	}
    private static readonly DinoWaitingSailingState mInstance = new DinoWaitingSailingState();
    public static DinoWaitingSailingState Get
    {
        get
        {
            return mInstance;
        }
    }

    public void EnterState(CalletorBehaviour behavior)
    {
        CastBehaviorTo(behavior);
        mBehavior.EnterWaitingSailing();
    }
	
	public void UpdateState(CalletorBehaviour behavior)
    {
        CastBehaviorTo(behavior);

        // The switch is unconditional, so this state lasts one update and then hands over to
        // DinoGetOffBoatState.
        mBehavior.StateMachine.ChangeState(DinoGetOffBoatState.Get);
    }

    public void ExitState(CalletorBehaviour behavior)
    {
        CastBehaviorTo(behavior);
        mBehavior.ExitWaitingSailing();
    }
}
