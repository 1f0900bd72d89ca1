/*
 * Single shared flee state for a bug. Each callback calls CastBehaviorTo before forwarding to the
 * bug's flee hooks, and updates may switch to wandering or hiding.
 */
using UnityEngine;

public sealed class BugFleeState : State<BugBehavior>, IState
{
	private BugFleeState() { }
	private static readonly BugFleeState mInstance = new BugFleeState();
	public static BugFleeState Get { get { return mInstance; } }
	
	public void EnterState(CalletorBehaviour behavior)
	{
		CastBehaviorTo(behavior);
		mBehavior.EnterFlee();
	}
	public void UpdateState(CalletorBehaviour behavior)
	{
		CastBehaviorTo(behavior);
		mBehavior.UpdateFlee();
		// Safety is checked first and returns early, so a safe bug wanders even inside a danger
		// zone.
		if (mBehavior.IsBugSafe())
		{
			mBehavior.StateMachine.ChangeState(BugWanderState.Get);
			return;
		}
		if (mBehavior.IsDangerZone())
		{
			mBehavior.StateMachine.ChangeState(BugHideState.Get);
			return;
		}
	}
	public void ExitState(CalletorBehaviour behavior)
	{
		CastBehaviorTo(behavior);
		mBehavior.ExitFlee();
	}
}
