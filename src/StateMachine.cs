/*
 * Drives one owner through states. Each update runs the global state and then the current one, and
 * ChangeState exits the old state, remembers it and enters the new one. InitialiseFSM must be
 * called first, and it calls no EnterState.
 */
using UnityEngine;

public class StateMachine
{
	private CalletorBehaviour   mOwner;
	private IState            mCurrentState;
	private IState            mPreviousState;
	private IState            mGlobalState;

	public StateMachine()
	{
		
	}

	public void InitialiseFSM(CalletorBehaviour entity, IState currentState, IState globalState, IState previousState = null)
	{
		mOwner = entity;
		mCurrentState = currentState;
		mGlobalState = globalState;
		mPreviousState = previousState;
	}
	
	public void UpdateFSM()
	{
		if( mGlobalState != null)
		{
			mGlobalState.UpdateState(mOwner);
		}
		
		if( mCurrentState != null)
		{
			mCurrentState.UpdateState(mOwner);
		}
	}
	
	public void ChangeState( IState newState )
	{
		mPreviousState = mCurrentState;

		// A current state must already be set here, since ExitState is called on it.
		mCurrentState.ExitState(mOwner);
		
		mCurrentState = newState;
		
		mCurrentState.EnterState(mOwner);
	}
	
	public void RevertToPreviousState()
	{
		// Reverting twice in a row swaps back and forth between the same two states, because
		// ChangeState overwrites the previous state.
		ChangeState(mPreviousState);
	}
}
