/*
 * Rides the boat. Menus are hidden on entry, and the behaviour's boat update runs every frame.
 * When IsDinoInStation is true, the dino hands over to DinoWaitingSailingState, and the previous
 * menu comes back on exit.
 */
using UnityEngine;

public sealed class DinoBoatState : State<DinoBehavior>, IState
{
	private DinoBoatState()
	{
	}
    private static readonly DinoBoatState mInstance = new DinoBoatState();
    public static DinoBoatState Get
    {
        get
        {
            return mInstance;
        }
    }

    public void EnterState(CalletorBehaviour behavior)
    {
		// Hiding here pairs with ShowPreviousMenu in ExitState, so one must not be changed without
		// the other.
		MenuManager.Get.ShowMenuByType(MenuManager.MenuType.None);

        CastBehaviorTo(behavior);
        mBehavior.EnterBoat();
    }

    public void UpdateState(CalletorBehaviour behavior)
    {
        CastBehaviorTo(behavior);
        mBehavior.UpdateBoat();

        // There is no return after the switch, but nothing else follows in this method.
        if (mBehavior.IsDinoInStation())
        {
            mBehavior.StateMachine.ChangeState(DinoWaitingSailingState.Get);
        }
    }

    public void ExitState(CalletorBehaviour behavior)
    {
		MenuManager.Get.ShowPreviousMenu();

        CastBehaviorTo(behavior);
        mBehavior.ExitBoat();
    }
}
