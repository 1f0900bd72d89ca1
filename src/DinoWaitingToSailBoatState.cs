/*
 * Holds a dino waiting for the boat. StopBehavior makes it get off, IsBoatReadyToContinue starts
 * the ride in DinoBoatState, and otherwise UpdateWaitingToSail runs.
 */
using UnityEngine;

public sealed class DinoWaitingToSailBoatState : State<DinoBehavior>, IState
{
	private DinoWaitingToSailBoatState()
	{
	}
    private static readonly DinoWaitingToSailBoatState mInstance = new DinoWaitingToSailBoatState();
    public static DinoWaitingToSailBoatState Get
    {
        get
        {
            return mInstance;
        }
    }

    public void EnterState(CalletorBehaviour behavior)
    {
        CastBehaviorTo(behavior);
        mBehavior.EnterWaitingToSail();
    }
	
	public void UpdateState(CalletorBehaviour behavior)
    {
        CastBehaviorTo(behavior);

        // Stopping is checked before readiness, so a dino with both true gets off rather than
        // boarding.
        if (mBehavior.StopBehavior)
        {
            mBehavior.StateMachine.ChangeState(DinoGetOffBoatState.Get);
        }
        else if (mBehavior.IsBoatReadyToContinue())
        {
            // This begins the boat loop: DinoBoatState goes to DinoWaitingSailingState at a
            // station, then to DinoGetOffBoatState and back to idle.
            mBehavior.StateMachine.ChangeState(DinoBoatState.Get);
        }
        else
        {
            mBehavior.UpdateWaitingToSail();
        }
    }

    public void ExitState(CalletorBehaviour behavior)
    {
        CastBehaviorTo(behavior);
        mBehavior.ExitWaitingToSail();
    }
}
