/*
 * The global state for dinos. Enter and exit only cast the behaviour.
 */
using UnityEngine;

public sealed class DinoGlobalState : State<DinoBehavior>, IState
{
    private DinoGlobalState()
	{
	}
    private static readonly DinoGlobalState mInstance = new DinoGlobalState();
    public static DinoGlobalState Get
    {
        get
        {
            return mInstance;
        }
    }

    public void EnterState(CalletorBehaviour behavior)
    {
        CastBehaviorTo(behavior);
    }

    public void UpdateState(CalletorBehaviour behavior)
    {
        CastBehaviorTo(behavior);

        // Non-NPC dinos return early. For NPCs nothing follows either, so this update currently
        // makes no behaviour calls.
        if (mBehavior.IsNPC == false)
        {
            return;
        }
    }

    public void ExitState(CalletorBehaviour behavior)
    {
        CastBehaviorTo(behavior);
    }
}
