/*
 * Base for states that store their owner as T. A mismatched cast throws.
 */
using UnityEngine;

public class State<T> where T : CalletorBehaviour
{
	protected T mBehavior;

	public State()
	{
		
	}
	
	protected void CastBehaviorTo(CalletorBehaviour behavior)
	{
		mBehavior = (T)behavior;
	}
}
