/*
 * Gets the dino off the boat. The work happens in EnterGetOffTheBoat and ExitGetOffTheBoat.
 */
using UnityEngine;

public sealed class DinoGetOffBoatState : State<DinoBehavior>, IState
{
	private DinoGetOffBoatState()
	{
	}
    private static readonly DinoGetOffBoatState mInstance = new DinoGetOffBoatState();
    public static DinoGetOffBoatState Get
    {
        get
        {
            return mInstance;
        }
    }

    public void EnterState(CalletorBehaviour behavior)
    {
        CastBehaviorTo(behavior);
        mBehavior.EnterGetOffTheBoat();
    }

    public void UpdateState(CalletorBehaviour behavior)
    {
        CastBehaviorTo(behavior);
        // There is no condition here: the first update always moves to DinoIdleState, so this
        // state lasts a single update.
        mBehavior.StateMachine.ChangeState(DinoIdleState.Get);
    }

    public void ExitState(CalletorBehaviour behavior)
    {
        CastBehaviorTo(behavior);
        mBehavior.ExitGetOffTheBoat();
    }
}
