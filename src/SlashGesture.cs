using UnityEngine;
using System;
using System.Text;

[System.Serializable]
public class SlashParameters
{
	public float MinSpeed = 0.5f; // units / second
	/// <summary>
	/// Progress is still sent for this many slow frames before the slash fails, so a flick that
	/// starts slowly is not rejected at once.
	/// </summary>
	public int FrameSkip = 5; // The number of frames until we process the gesture if it hasn't been completed or errored.  This is needed for slow flicks.
	/// <summary>
	/// Compared with the absolute dot product, so a reversed stroke along the same line still
	/// counts as straight.
	/// </summary>
	public float Straightness = 0.9f; // The minimum dot product of the starting vector and the current one to be counted as a flick
	
	public override string ToString ()
	{
		StringBuilder str = new StringBuilder ("[SlashParameters]");
		
		str.AppendLine ("\tMinVelocity: " + MinSpeed);
		str.AppendLine ("\tFrameSkip: " + FrameSkip);
		str.AppendLine ("\tStraightness: " + Straightness);
		
		return str.ToString();
	}
}

public class SwipeEventArgs : System.EventArgs
{
	public SwipeEventArgs(Vector2 start, Vector2 current)
	{
		m_startPosition = start;
		m_currentPosition = current;
	}
	
	public Vector2 StartPosition
	{
		get { return m_startPosition; }
	}
	
	public Vector2 Position
	{
		get { return m_currentPosition; }
	}
	
	private Vector2 m_startPosition;
	private Vector2 m_currentPosition;
}

/// <summary>
/// A one-finger straight flick. It fails on a change of direction, a long slow phase or a lost
/// touch, then waits for every finger to lift before it can start again.
/// </summary>
public class SlashGesture : Gesture 
{
	private SlashParameters m_params;
	private GestureState m_state;
	private int m_frameSkipCount;
	private Vector2 m_initialDirection;
	private Vector2 m_initialPosition;
	
	private enum GestureState
	{
		Ready,
		InProgress,
		Ended
	}
	
	//== Public Methods ======================================
	// Constructor
	public SlashGesture(SlashParameters slashParams)
	{
		m_params = slashParams;
	}
	
	// Events/Delegates
	public event SwipeStartHandler		SwipeStart;
	public event SwipeProgressHandler	SwipeProgress;
	public event SwipeEndHandler		SwipeEnd;
	public event SwipeFailedHandler		SwipeFailed;
	
	// Event Handlers/Delegates
	public delegate void SwipeStartHandler		(object sender, GestureEventArgs e);
	public delegate void SwipeProgressHandler	(object sender, SwipeEventArgs e);
	public delegate void SwipeEndHandler		(object sender, SwipeEventArgs e);
	public delegate void SwipeFailedHandler		(object sender, System.EventArgs e);
	
	protected virtual void OnSwipeStart(GestureEventArgs e)
	{
		if (SwipeStart != null) {
			SwipeStart(this, e);
		}
	}
	
	protected virtual void OnSwipeProgress(SwipeEventArgs e)
	{
		if (SwipeProgress != null)
		{
			SwipeProgress(this, e);
		}
	}
	
	protected virtual void OnSwipeEnd(SwipeEventArgs e)
	{
		if (SwipeEnd != null) {
			SwipeEnd(this, e);
		}
	}
	
	protected virtual void OnSwipeFailed(System.EventArgs e)
	{
		if (SwipeFailed != null)
		{
			SwipeFailed(this, e);
		}
	}
	
	//-- Gesture ----------------------------------------------
	public override void Update(Touch[] touches)
	{
		int touchCount = touches.Length;
		if(m_state == GestureState.Ended)
		{
			// Only a full release re-arms the gesture, so a finger that stays down after a failure
			// cannot start a second slash.
			if(touchCount == 0)
			{
				m_state = GestureState.Ready;
			}
			return;
		}
		
		if(touchCount == 1)
		{
			Touch touch = touches[0];

			switch(m_state)
			{
				case GestureState.Ready:
				{
					if(touch.phase == TouchPhase.Moved)
					{
						// Start Swipe
						GestureEventArgs args = new GestureEventArgs(touch.position);
						OnSwipeStart(args);
					
						m_state = GestureState.InProgress;
						m_frameSkipCount = 0;
						// The first Moved delta sets the reference direction. A zero delta
						// normalises to zero, which gives a dot of 0 and fails the next check.
						m_initialDirection = touch.deltaPosition;
						m_initialDirection.Normalize();
						m_initialPosition = touch.position;
					}
					break;
				}
				case GestureState.InProgress:
				{
					if(touch.phase == TouchPhase.Moved)
					{
						// Get the direction dot product
						Vector2 touchDirection = touch.deltaPosition;
						touchDirection.Normalize();
					
						// If the direction isn't consitent, cancel the flick
						float dot = Mathf.Abs(Vector2.Dot(touchDirection, m_initialDirection));
						if(dot < m_params.Straightness)
						{
							OnSwipeFailed(System.EventArgs.Empty);
							m_state = GestureState.Ended;
							break;
						}
					
						// Send the event, if the touch if moving fast enough and in a straight line
						if(GetTouchSpeed(touch) > m_params.MinSpeed && dot > m_params.Straightness)
						{
							SwipeEventArgs args = new SwipeEventArgs(m_initialPosition, touch.position);
							OnSwipeProgress(args);
						}
						else if(m_frameSkipCount < m_params.FrameSkip) // or don't send it, but check for the frame count
						{
							SwipeEventArgs args = new SwipeEventArgs(m_initialPosition, touch.position);
							OnSwipeProgress(args);
							m_frameSkipCount++;
						}
						else // If too many frames have passed, error out the gesture
						{
							OnSwipeFailed(System.EventArgs.Empty);
							m_state = GestureState.Ended;
						}
					}
					else if(touch.phase == TouchPhase.Ended)
					{
						// End the swipe
						SwipeEventArgs args = new SwipeEventArgs(m_initialPosition, touch.position);
						OnSwipeEnd(args);
						m_state = GestureState.Ended;
					}
					else
					{
						// Don't end the swipe if we haven't, the touch phase has expired
						OnSwipeFailed(System.EventArgs.Empty);
						m_state = GestureState.Ended;
					}
					break;
				}
				default:
					DebugUtils.LogError("SlashGesture.Update {0} not recognised.", m_state);
					break;
			}
		}
	}
	
	/// <summary>
	/// The mouse path ignores speed and straightness and goes straight back to Ready, with no Ended
	/// wait.
	/// </summary>
	public override void UpdateMouse()
	{
		switch(m_state)
		{
			case GestureState.Ready:
			{
				if(Input.GetMouseButtonDown(0))
				{
					GestureEventArgs args = new GestureEventArgs(Input.mousePosition);
					m_initialPosition = Input.mousePosition;
					OnSwipeStart(args);
					m_state = GestureState.InProgress;
				}
				break;
			}
			case GestureState.InProgress:
			{
				if(Input.GetMouseButton(0))
				{
					SwipeEventArgs args = new SwipeEventArgs(m_initialPosition, Input.mousePosition);
					OnSwipeProgress(args);
				}
				else
				{
					SwipeEventArgs args = new SwipeEventArgs(m_initialPosition, Input.mousePosition);
					OnSwipeEnd(args);
					m_state = GestureState.Ready;
				}
				break;
			}
			default:
				DebugUtils.LogError("SlashGesture.UpdateMouse {0} not recognised.", m_state);
				break;
		}
	}
}
