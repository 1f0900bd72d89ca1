/*
 * Turns touch or mouse input into a one-pointer stroke with start, progress and end events, using
 * a Ready, InProgress, Ended state machine. Update receives the frame's touch array and follows
 * only the case of exactly one finger; a change in finger count mid-stroke ends the stroke at the
 * last recorded position. After a stroke ends, the gesture waits in Ended until every finger has
 * lifted. UpdateMouse drives the same events from the left mouse button and returns straight to
 * Ready on release. StrokeParameters holds no settings, and the constructor ignores it.
 */
using UnityEngine;
using System;
using System.Text;

[System.Serializable]
public class StrokeParameters
{
	/// <summary>
	/// With no fields to print, the result is only the header text.
	/// </summary>
	public override string ToString ()
	{
		StringBuilder str = new StringBuilder ("[StrokeParameters]");
		
		return str.ToString();
	}
}

public class StrokeGesture : Gesture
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

	/// <summary>
	/// This is refreshed on every single-touch frame. It supplies the end position when the finger
	/// count changes, because no usable touch exists in that frame.
	/// </summary>
	private Vector2 mLastTouch = new Vector2();//Store the last touch position for making sure the trace is still going
	
	//-- Public Methods ----------------------------------------------
	// Constructor
	public StrokeGesture(StrokeParameters StrokeParams)
	{
		
	}
	
	// Events/Delegates
	public event StrokeStartHandler		StrokeStart;
	public event StrokeProgressHandler	StrokeProgress;
	public event StrokeEndHandler		StrokeEnd;

	// Event Handlers/Delegates
	public delegate void StrokeStartHandler		(object sender, GestureEventArgs e);
	public delegate void StrokeProgressHandler	(object sender, GestureEventArgs e);
	public delegate void StrokeEndHandler		(object sender, GestureEventArgs e);
	
	/// <summary>
	/// The null check lets the event be raised safely when nothing is subscribed.
	/// </summary>
	protected virtual void OnStrokeStart(GestureEventArgs e)
	{
		if (StrokeStart != null) {
			StrokeStart(this, e);
		}
	}
	
	protected virtual void OnStrokeProgress(GestureEventArgs e)
	{
		if (StrokeProgress != null)
		{
			StrokeProgress(this, e);
		}
	}
	
	protected virtual void OnStrokeEnd(GestureEventArgs e)
	{
		if (StrokeEnd != null) {
			StrokeEnd(this, e);
		}
	}
	
	//-- Gesture Methods ---------------------------------------------
	public 
	override
	void Update(Touch[] touches)
	{
		int touchCount = touches.Length;
		// End the gesture if there isn't exactly one finger
		if (touchCount != 1
			&& m_state == GestureState.InProgress)
		{
			// For example, if a second finger lands mid-stroke, StrokeEnd reports the first
			// finger's position from the previous frame.
			GestureEventArgs args = new GestureEventArgs(mLastTouch);
			OnStrokeEnd(args);
			m_state = GestureState.Ended;
		}
		
		
		// Ended holds until no touches remain, so lifting one of two fingers does not start a new
		// stroke. If the count dropped to zero, the stroke ended above and resets here in the same
		// frame.
		if(m_state == GestureState.Ended)
		{
			if (touchCount == 0) {
				m_state = GestureState.Ready;
			}
		}
		else if(touchCount == 1)
		{
			Touch touch = touches[0];
			
			// The position is recorded before the state switch, so it is current whichever branch
			// runs.
			mLastTouch = touch.position;

			switch(m_state)
			{
				case GestureState.Ready:
				{
					// Any phase except Ended starts a stroke, including Stationary and Canceled. A
					// touch first seen in its Ended phase is ignored.
					switch(touch.phase) {
						case TouchPhase.Began:
						case TouchPhase.Moved:
						case TouchPhase.Stationary:
						case TouchPhase.Canceled:
						{
							GestureEventArgs args = new GestureEventArgs(touch.position);
							OnStrokeStart(args);
							
							m_state = GestureState.InProgress;
							break;
						}
						case TouchPhase.Ended:
						{
							break;
						}
					}
					break;
				}
				case GestureState.InProgress:
				{
					switch(touch.phase) {
						// A Began phase during a stroke counts as movement and sends progress.
						case TouchPhase.Began:
						case TouchPhase.Moved:
						{
							// Send the event
							GestureEventArgs args = new GestureEventArgs(touch.position);
							OnStrokeProgress(args);
							break;
						}
						// Both a lift and a cancellation finish the stroke at the touch's current
						// position.
						case TouchPhase.Ended:
						case TouchPhase.Canceled:
						{
							// End the stroke
							GestureEventArgs args = new GestureEventArgs(touch.position);
							OnStrokeEnd(args);
							m_state = GestureState.Ended;
							break;
						}
						// A finger held still sends nothing, so progress events arrive only on
						// movement.
						case TouchPhase.Stationary:
						{
							break;
						}
					}
					break;
				}
				default:
					DebugUtils.LogError("StrokeGesture.Update {0} not recognised.", m_state);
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
				// GetMouseButtonDown is true only on the press frame, so holding the button does
				// not restart the stroke.
				if(Input.GetMouseButtonDown(0))
				{
					GestureEventArgs args = new GestureEventArgs(Input.mousePosition);
					OnStrokeStart(args);
					m_state = GestureState.InProgress;
				}
				break;
			}
			case GestureState.InProgress:
			{
				if(Input.GetMouseButton(0))
				{
					GestureEventArgs args = new GestureEventArgs(Input.mousePosition);
					OnStrokeProgress(args);
				}
				else
				{
					GestureEventArgs args = new GestureEventArgs(Input.mousePosition);
					OnStrokeEnd(args);
					// Unlike the touch path, the mouse goes straight back to Ready with no Ended
					// wait.
					m_state = GestureState.Ready;
				}
				break;
			}
			default:
				DebugUtils.LogError("StrokeGesture.UpdateMouse {0} not recognised.", m_state);
				break;
		}
	}
}
