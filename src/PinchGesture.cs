/*
 * Recognises a two-finger pinch in one chosen direction from Unity touch arrays and raises start,
 * progress and end events. Each call to Update passes in the current touches and steps a
 * three-state machine. Ready waits for exactly two active touches. InProgress follows those two
 * fingers by fingerId and checks that they move against each other and that their gap changes the
 * way PinchParameters asks. Ended waits for every finger to lift. ExtractFingerInfo refreshes the
 * per-finger positions and headings in the nested Finger objects before the checks read them.
 */
using UnityEngine;
using System;
using System.Text;

/// <summary>
/// Serializable lets Unity store and show this as a field of another serialized object.
/// </summary>
[Serializable]
public class PinchParameters
{
    //************ Variables ************//
    #region Variables

    public PinchDirection Direction;

    /// <summary>
    /// Out asks for the fingers to spread apart, In for them to close; only CheckDirection in
    /// PinchGesture reads it.
    /// </summary>
    public enum PinchDirection
    {
        In,
        Out
    }

	#endregion

    //************ Methods ************//
    #region Methods

	public override string ToString() 
	{
		// AppendLine puts the direction on the header's own line and then ends it, giving
		// "[PinchParameters]\tPinchDirection: Out" followed by a newline.
		StringBuilder sb = new StringBuilder("[PinchParameters]");
		sb.AppendLine("\tPinchDirection: "+Direction);
		return sb.ToString();
	}

	#endregion
}

/// <summary>
/// Carries the two touch positions, in screen pixels, for the start and progress events; the end
/// event gets empty EventArgs instead.
/// </summary>
public class PinchEventArgs : EventArgs 
{
	#region Variables

    Vector2 m_position1;
    Vector2 m_position2;

	#endregion

	#region Methods

	public PinchEventArgs(Vector2 finger1Position, Vector2 finger2Position) 
	{   		
		m_position1 = finger1Position;
		m_position2 = finger2Position;
	}
	
	public Vector2 Finger1Position
	{ get { return m_position1; } }

    public Vector2 Finger2Position{ get { return m_position2; } }

    /// <summary>
    /// For example, finger 1 at (10, 4) and finger 2 at (0, 0) give (0, 0) + (10, 4) * 0.5 = (5,
    /// 2).
    /// </summary>
    public Vector2 GetGestureCenter()
    {
        // Midpoint of the two fingers.
        return m_position2 + (m_position1 - m_position2) * 0.5f;
    }

    #endregion
}

/// <summary>
/// Reports a two-finger pinch in one direction; ends as soon as finger count, opposing motion or
/// the set direction fails.
/// </summary>
public class PinchGesture : Gesture
{
	//************ Typedefs ************//
	#region Typedefs

	public delegate void PinchStartHandler(object sender, PinchEventArgs e);
	public delegate void PinchProgressHandler(object sender, PinchEventArgs e);
	public delegate void PinchEndHandler(object sender, System.EventArgs e);
	
	/// <summary>
	/// Ready becomes InProgress on a two-finger start. InProgress becomes Ended on a lost finger or
	/// a failed check. Ended returns to Ready only once no touches remain.
	/// </summary>
	private enum GestureState
	{
		Ready,
		InProgress,
		Ended
	}
	
	#endregion
	
	//************ Structs ************//
	#region Structs
	
	class Finger
	{
		Vector2 m_initialPosition;
		Vector2 m_initialDirection;
        /// <summary>
        /// Stays the zero vector until the finger first moves, so a finger that has not moved gives
        /// CheckPinch a dot of 0, which passes.
        /// </summary>
        Vector2 m_currentDirection;
		bool m_haveDirection = false;
		int m_index = -1; // fingerId of the touch
		
		/// <summary>
		/// Previous and current both start at the touch point, so the first ExtractFingerInfo has a
		/// position to shift into PreviousPosition.
		/// </summary>
		public Finger(int index, Vector2 position)
		{
			m_index = index;
			m_initialPosition = position;
			CurrentPosition = position;
			PreviousPosition = position;
		}

		public int Index {
			get { return m_index;  }
		}

		public Vector2 InitialPosition {
			get { return m_initialPosition;  }
		}

        public Vector2 CurrentPosition{ get; set; }
        public Vector2 PreviousPosition { get; set; }

		public bool HasInitialDirection {
			get { return m_haveDirection; }
		}

		/// <summary>
		/// Write-only. It stores the first nonzero movement as a unit vector, also seeds
		/// CurrentDirection, and sets the flag so later moves skip it.
		/// </summary>
		public Vector2 InitialDirection {
			set { 
				m_initialDirection = value;
				m_initialDirection.Normalize();
                m_currentDirection = m_initialDirection;
				m_haveDirection = true;
			}
		}

        public Vector2 CurrentDirection
        {
			get { return m_currentDirection; }
            set
            {
                // A zero delta cannot be normalised into a heading, so it is ignored and the last
                // heading is kept.
                if (value.sqrMagnitude > 0.0f)
                {
                    m_currentDirection = value;
                    m_currentDirection.Normalize();
                }
            }
        }
	}
	
	#endregion
	
	//************ Variables ************//
	#region Variables

	PinchParameters m_params;
	/// <summary>
	/// Slots 0 and 1 follow the fingers of the current pinch. They are replaced on each new start.
	/// </summary>
	Finger[] m_fingers = new Finger[2];

	GestureState m_state;
	/// <summary>
	/// Recorded as Time.time when a pinch starts and read only for the debug log.
	/// </summary>
	float m_startTime;
    #endregion
	
	//************ Events ************//
	#region Events
	
	public event PinchStartHandler PinchStart;
	public event PinchProgressHandler PinchProgress;
	public event PinchEndHandler PinchEnd;
	
	#endregion
	
	//************ Methods ************//
	#region Methods
	
	public PinchGesture(PinchParameters pinchParams)
	{
        m_params = pinchParams;		
	}
	
	protected virtual void OnPinchStart(PinchEventArgs e)
	{
		if(PinchStart!=null)
			PinchStart(this, e);
	}
	
	protected virtual void OnPinchProgress(PinchEventArgs e)
	{
		if(PinchProgress!=null)
			PinchProgress(this, e);
	}
	
    protected virtual void OnPinchEnd(System.EventArgs e)
	{
		if(PinchEnd!=null)
			PinchEnd(this, e);
	}
	
	/// <summary>
	/// After the first switch, the count is two, or the pinch has just been ended because the count
	/// changed and the state is Ended.
	/// </summary>
	public override void Update(Touch[] touches)
	{
		int numTouches = touches.Length;
		
		StringBuilder sb = new StringBuilder();

		// Any count other than two ends a running pinch; after an end, all fingers must lift
		// before the next one.
		if(numTouches!=2)
		{
            switch(m_state)
			{
				case GestureState.Ready:
					
					return;
					
				case GestureState.InProgress:

                    sb.AppendLine();
                    sb.AppendFormat("Ending progess as num fingers != 2");

					OnPinchEnd(System.EventArgs.Empty);
					m_state = GestureState.Ended;
					break;
					
				case GestureState.Ended:
                    if (numTouches == 0)
                    {
                        sb.AppendFormat("Ready for next gesture");
                        m_state = GestureState.Ready;
                    }
					return;

                default:

                    DebugUtils.LogError("PinchGesture.update 1, state {0} not recognised", m_state);
                    break;
			}
		}


		sb.AppendFormat("num fingers {0}", numTouches);
		sb.AppendLine();

		switch(m_state)
		{
			case GestureState.Ready:
				
				// Starts when both of the first two touches are down, in any active phase.
				Touch[] pinchTouches = new Touch[] { touches[0], touches[1] }; 
				
				// Began, Stationary and Moved all count, so fingers already resting on the screen
				// can start a pinch. If either touch is Ended or Canceled, the gesture stays Ready
				// and tries again on the next call.
				if( IsStartPhase(pinchTouches[0]) && IsStartPhase(pinchTouches[1]) )
				{
					m_fingers[0] = new Finger(pinchTouches[0].fingerId, pinchTouches[0].position);
					m_fingers[1] = new Finger(pinchTouches[1].fingerId, pinchTouches[1].position);
					m_startTime = Time.time;
					
					ExtractFingerInfo(pinchTouches);
					
					OnPinchStart(new PinchEventArgs(pinchTouches[0].position, pinchTouches[1].position));
					
					m_state = GestureState.InProgress;

					sb.AppendFormat("pinch start {0}", m_startTime);
					sb.AppendLine();
					return;
				}

				break;

			case GestureState.InProgress:

				// Each finger's touch is looked up by its stored fingerId.
				int touchIndex0 = FindTouchIndex(touches, m_fingers[0].Index);
				int touchIndex1 = FindTouchIndex(touches, m_fingers[1].Index);
				// A missing fingerId means an original finger lifted and another touch took its
				// place while the count stayed two, so the pinch ends.
				if (touchIndex0 < 0 || touchIndex1 < 0)
				{
					OnPinchEnd(System.EventArgs.Empty);
					m_state = GestureState.Ended;
					break;
				}
				Touch[] progressTouches = new Touch[] { touches[touchIndex0], touches[touchIndex1] };
				
				ExtractFingerInfo(progressTouches);

                // Both tests must pass on the same call. One failure ends the pinch until every
                // finger lifts.
                if (CheckPinch() && CheckDirection())
                {
					sb.AppendFormat("Progress pinch 1 {0} 2 {1}", progressTouches[0].phase, progressTouches[1].phase );
					sb.AppendLine ();

					OnPinchProgress(new PinchEventArgs(progressTouches[0].position, progressTouches[1].position));
				}
				else
				{
					sb.AppendFormat("Progress pinch 1 {0} 2 {1}", progressTouches[0].phase, progressTouches[1].phase );
					sb.AppendLine ();

					OnPinchEnd(System.EventArgs.Empty);
					m_state = GestureState.Ended;
				}
				break;

			case GestureState.Ended:

				sb.AppendLine("Pinch state Ended");
				break;

            default:
                DebugUtils.LogError("PinchGesture.update 2, state {0} not recognised", m_state);
                break;
		}

		DebugUtils.LogMessage(sb.ToString());
	}
	
	/// <summary>
	/// Mouse input never drives this gesture.
	/// </summary>
	public override void UpdateMouse()
	{
    }

    bool CheckPinch()
    {
        // Each direction is a unit vector or zero, so dot is the cosine of the angle between them.
        // Fingers moving straight toward or away from each other give about -1, and parallel moves
        // give about 1.
        float dot = Vector2.Dot(m_fingers[0].CurrentDirection, m_fingers[1].CurrentDirection);
        DebugUtils.LogMessage("CheckDirection - dot {0}", dot);

        // Directions with dot below 0.5, more than about 60 degrees apart, count as a pinch.
        if (dot < 0.5)
        {
            return true;
        }

        return false;
    }

    bool CheckDirection()
    {
        // Squared lengths keep the same order without a square root. A gap going from 100 to 90
        // pixels gives 10000 against 8100, so In passes and Out fails.
        float prevSqrDeltaMag = (m_fingers[0].PreviousPosition - m_fingers[1].PreviousPosition).sqrMagnitude;
        float currentSqrDeltaMag = (m_fingers[0].CurrentPosition - m_fingers[1].CurrentPosition).sqrMagnitude;

        if (m_params.Direction == PinchParameters.PinchDirection.Out)
        {
            // Out needs the gap to hold or grow; In needs it to hold or shrink. Equal gaps pass
            // either way.
            return (prevSqrDeltaMag <= currentSqrDeltaMag);
        }
        else
        {
            return (prevSqrDeltaMag >= currentSqrDeltaMag);
        }
    }
	
	/// <summary>
	/// Called once at start and on each progress call before the checks. Entries in pinchTouches
	/// line up with m_fingers by index.
	/// </summary>
	private void ExtractFingerInfo(Touch[] pinchTouches)
	{
		// Save off the initial directions
		for (int i = 0; i < 2 ; i++)
		{
			// A still finger keeps its last direction.
			if (pinchTouches[i].deltaPosition.magnitude > 0)
			{
				if (m_fingers[i].HasInitialDirection == false)
				{
                    m_fingers[i].InitialDirection = pinchTouches[i].deltaPosition;
				}

                m_fingers[i].CurrentDirection = pinchTouches[i].deltaPosition;
            }

            // The previous position is saved before overwriting, for the gap check.
            m_fingers[i].PreviousPosition = m_fingers[i].CurrentPosition;
            m_fingers[i].CurrentPosition = pinchTouches[i].position;
		}
	}
	
	/// <summary>
	/// Returns the array position of the touch with this fingerId, or -1 when no touch matches.
	/// </summary>
	private int FindTouchIndex(Touch[] touches, int fingerId)
	{
		for (int i = 0; i < touches.Length; i++)
		{
			if (touches[i].fingerId == fingerId)
				return i;
		}
		return -1;
	}

	bool IsStartPhase(Touch touch) 
	{
		switch(touch.phase) 
		{
		    case TouchPhase.Began:
		    case TouchPhase.Stationary:
		    case TouchPhase.Moved:
			    return true;
			
				default:	
					return false;
		}
	}
	
	#endregion
}
