/*
 * Detects a one-finger swipe from touches or the left mouse button and raises start, progress, end
 * and failed events through a Ready, InProgress, Ended state machine. A swipe starts only once the
 * finger moves, continues on each moved frame, ends on lift, and fails on any other phase except
 * Stationary. After an end or a failure, the gesture waits in Ended until all fingers are up.
 * Frames with zero or several touches leave an in-progress swipe untouched. The mouse path never
 * fails and returns to Ready as soon as the button is released.
 */
using UnityEngine;
using System;
using System.Text;

[System.Serializable]
public class SwipeParameters
{
	/// <summary>
	/// No parameters exist, so only the header is returned.
	/// </summary>
	public override string ToString ()
	{
		StringBuilder str = new StringBuilder ("[SwipeParameters]");
		
		return str.ToString();
	}
}

public class SwipeGesture : Gesture 
{
	//-- Fields ------------------------------------------------------

	private enum GestureState
	{
		Ready,
		InProgress,
		Ended
	}
	
	/// <summary>
	/// This starts as Ready, the enum's default value.
	/// </summary>
	private GestureState m_state;
	
	//-- Public Methods ----------------------------------------------
	// Constructor
	public SwipeGesture(SwipeParameters swipeParams)
	{

	}
	
	// Events/Delegates
	public event SwipeStartHandler		SwipeStart;
	public event SwipeProgressHandler	SwipeProgress;
	public event SwipeEndHandler		SwipeEnd;
	public event SwipeFailedHandler		SwipeFailed;
	
	// Event Handlers/Delegates
	public delegate void SwipeStartHandler		(object sender, GestureEventArgs e);
	public delegate void SwipeProgressHandler	(object sender, GestureEventArgs e);
	public delegate void SwipeEndHandler		(object sender, GestureEventArgs e);
	public delegate void SwipeFailedHandler		(object sender, System.EventArgs e);
	
	protected virtual void OnSwipeStart(GestureEventArgs e)
	{
		if (SwipeStart != null) {
			SwipeStart(this, e);
		}
	}
	
	protected virtual void OnSwipeProgress(GestureEventArgs e)
	{
		if (SwipeProgress != null)
		{
			SwipeProgress(this, e);
		}
	}
	
	protected virtual void OnSwipeEnd(GestureEventArgs e)
	{
		if (SwipeEnd != null) {
			SwipeEnd(this, e);
		}
	}
	
	/// <summary>
	/// Failure carries no position and is always raised with EventArgs.Empty.
	/// </summary>
	protected virtual void OnSwipeFailed(System.EventArgs e)
	{
		if (SwipeFailed != null) {
			SwipeFailed(this, e);
		}
	}
	
	//-- Gesture Methods ---------------------------------------------
	public 
	override
	void Update(Touch[] touches)
	{
		int touchCount = touches.Length;
		// Ended blocks new swipes until every finger has lifted, even if one finger is still on
		// the screen.
		if(m_state == GestureState.Ended)
		{
			if (touchCount == 0) {
				m_state = GestureState.Ready;
			}
		}
		else if(touchCount == 1)
		{
			// This branch is reached only with exactly one touch. With two or more fingers nothing
			// changes, so an in-progress swipe resumes when a single touch returns.
			Touch touch = touches[0];
			
			switch(m_state)
			{
				case GestureState.Ready:
				{
					// A touch that has only begun or is held still does not start a swipe. The
					// start position reported is where the finger is on its first moved frame, not
					// where it went down.
					if(touch.phase == TouchPhase.Moved)
					{
						// Start Swipe
						GestureEventArgs args = new GestureEventArgs(touch.position);
						OnSwipeStart(args);
						
						m_state = GestureState.InProgress;
					}
					break;
				}
				case GestureState.InProgress:
				{
					if(touch.phase == TouchPhase.Moved)
					{
						// Send the event
						GestureEventArgs args = new GestureEventArgs(touch.position);
						// Progress is sent once for every frame in which the finger moved,
						// carrying the current position.
						OnSwipeProgress(args);
					}
					else if(touch.phase == TouchPhase.Ended)
					{
						// End the swipe
						GestureEventArgs args = new GestureEventArgs(touch.position);
						OnSwipeEnd(args);
						// After the end event, the swipe enters Ended rather than Ready, so the
						// next swipe needs a fresh touch after all fingers lift.
						m_state = GestureState.Ended;
					}
					else if(touch.phase != TouchPhase.Stationary)
					{
						// Don't end the swipe if we haven't, the touch phase has expired
						OnSwipeFailed(System.EventArgs.Empty);
						// This is reached for Began or Canceled; Stationary is excluded above so
						// that a pause mid-swipe does not fail it.
						m_state = GestureState.Ended;
					}
					break;
				}
				default:
					DebugUtils.LogError("SwipeGesture.Update {0} not recognised.", m_state);
					break;
			}
		}
	}
	
	public 
	override
	void UpdateMouse()
	{
		switch(m_state)
		{
			case GestureState.Ready:
			{
				// The mouse starts a swipe on the press frame itself, with no need to move first.
				if(Input.GetMouseButtonDown(0))
				{
					GestureEventArgs args = new GestureEventArgs(Input.mousePosition);
					OnSwipeStart(args);
					m_state = GestureState.InProgress;
				}
				break;
			}
			case GestureState.InProgress:
			{
				if(Input.GetMouseButton(0))
				{
					GestureEventArgs args = new GestureEventArgs(Input.mousePosition);
					OnSwipeProgress(args);
				}
				else
				{
					GestureEventArgs args = new GestureEventArgs(Input.mousePosition);
					OnSwipeEnd(args);
					// Release always ends the swipe successfully; the mouse path has no failure
					// case.
					m_state = GestureState.Ready;
				}
				break;
			}
			default:
				DebugUtils.LogError("SwipeGesture.UpdateMouse {0} not recognised.", m_state);
				break;
		}
	}
}
