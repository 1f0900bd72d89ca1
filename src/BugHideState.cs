/*
 * Single shared hide state for a bug. Each callback calls CastBehaviorTo before forwarding to the
 * bug's hide hooks.
 */
using UnityEngine;

public sealed class BugHideState : State<BugBehavior>, IState
{
	private BugHideState() { }
	private static readonly BugHideState mInstance = new BugHideState();
	public static BugHideState Get { get { return mInstance; } }
	
	public void EnterState(CalletorBehaviour behavior)
	{
		CastBehaviorTo(behavior);
		mBehavior.EnterHide();
	}
	public void UpdateState(CalletorBehaviour behavior)
	{
		CastBehaviorTo(behavior);
		mBehavior.UpdateHide();
		// Hiding ends only when the bug is safe. Unlike fleeing, no danger-zone check runs here.
		if (mBehavior.IsBugSafe())
		{
			mBehavior.StateMachine.ChangeState(BugWanderState.Get);
			return;
		}
	}
	public void ExitState(CalletorBehaviour behavior)
	{
		CastBehaviorTo(behavior);
		mBehavior.ExitHide();
	}
}
