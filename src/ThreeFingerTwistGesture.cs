/*
 * Detects a twist made with three fingers on a named sprite and reports it through three events.
 * Update runs a state machine: Ready waits for exactly three touches whose rays all hit the
 * sprite's collider and raises the start event; InProgress turns each frame of all-moving fingers
 * into an average angle change around the sprite and raises the progress event; a change in finger
 * count raises the end event. Ended waits for the touch count to leave three before rearming. The
 * projection and angle helpers share the lazily found camera and sprite.
 */
using UnityEngine;

public class ThreeFingerTwistGesture: Gesture
{
	// Events
	public delegate void ThreeFingerTwistStartHandler(object sender, ThreeFingerTwistGestureEventArgs e);
	public delegate void ThreeFingerTwistInProgressHandler(object sender, DeltaEventArgs e);
	public delegate void ThreeFingerTwistEndedHandler(object sender, ThreeFingerTwistGestureEventArgs e);
	
	public event ThreeFingerTwistStartHandler ThreeFingerTwistStart;
	public event ThreeFingerTwistInProgressHandler ThreeFingerTwistInProgress;
	public event ThreeFingerTwistEndedHandler ThreeFingerTwistEnded;
	
	// event method
	protected virtual void OnThreeFingerTwistStart(ThreeFingerTwistGestureEventArgs e)
	{
		if (ThreeFingerTwistStart != null)
			ThreeFingerTwistStart(this, e);
	}
	
	protected virtual void OnThreeFingerTwistInProgress(DeltaEventArgs e)
	{
		if (ThreeFingerTwistInProgress != null)
			ThreeFingerTwistInProgress(this, e);
	}
	
	protected virtual void OnThreeFingerTwistEnded(ThreeFingerTwistGestureEventArgs e)
	{
		if (ThreeFingerTwistEnded != null)
			ThreeFingerTwistEnded(this, e);
	}


	// local

	enum GestureState
	{
		Ready		= 0,
		InProgress 	= 1,
		Ended		= 2,		
	};	
	
	/// <summary>
	/// Current phase; starts at Ready as the enum's zero value.
	/// </summary>
	GestureState m_state;
	float m_startTime;
	/// <summary>
	/// Last known x,y of each finger on the sprite's plane; set from the ray hits at start and
	/// replaced after each all-moving frame, so each delta is measured against the last such frame.
	/// </summary>
	Vector2 m_position0;
	Vector2 m_position1;
	Vector2 m_position2;
	float m_angle0;
	float m_angle1;
	float m_angle2;
	Vector2 m_prevPosition0;
	Vector2 m_prevPosition1;
	Vector2 m_prevPosition2;
	
	/// <summary>
	/// Ray hits from the start of the gesture; their points are passed to the start and end events.
	/// </summary>
	RaycastHit m_hit0;
	RaycastHit m_hit1;
	RaycastHit m_hit2;
	Camera camera;
	GameObject threeFingernGUI;
	
	public override void Update(Touch[] touches)
	{
		// has not initialized
		if (camera == null) 
		{
			// Found by object name on first use and again whenever the cached value is null; every
			// case below needs both objects.
			camera = GameObject.Find("UICamera").camera;
			DebugUtils.Log("camera has initialized");
		}
		
		// has not initialized
		if (threeFingernGUI == null) 
		{
			threeFingernGUI = GameObject.Find("ThreeFingerTwistSprite");
			DebugUtils.Log("threeFingernGUI has initialized");
		}
		
		switch(m_state)
		{
			// Stays here while three fingers remain down, so a twist that just ended cannot
			// restart until the touch count changes.
			case GestureState.Ended:
				// The end positions are saved as the previous positions of the last twist.
				if(touches.Length != 3)
				{
					m_prevPosition0 = m_position0;
					m_prevPosition1 = m_position1;
					m_prevPosition2 = m_position2;
					m_state = GestureState.Ready;
				}
				break;
				
			case GestureState.Ready:
				if(touches.Length == 3)
				{
					Ray ray0 = camera.ScreenPointToRay(new Vector2(touches[0].position.x, touches[0].position.y));
					Ray ray1 = camera.ScreenPointToRay(new Vector2(touches[1].position.x, touches[1].position.y));
					Ray ray2 = camera.ScreenPointToRay(new Vector2(touches[2].position.x, touches[2].position.y));
					// All three rays must hit, within 100 units, a collider named
					// ThreeFingerTwistSprite; the && chain stops at the first miss, so each
					// collider name is read only after its raycast succeeded.
					if(Physics.Raycast(ray0, out m_hit0, 100) && Physics.Raycast(ray1, out m_hit1, 100) && Physics.Raycast(ray2, out m_hit2, 100) 
						&& m_hit0.collider.name == "ThreeFingerTwistSprite"  && m_hit1.collider.name == "ThreeFingerTwistSprite"  && m_hit2.collider.name == "ThreeFingerTwistSprite"
						)
					{
						// Only x and y are kept, matching the 2D plane that TouchToPlane later
						// projects onto.
						m_position0.x = m_hit0.point.x;
						m_position0.y = m_hit0.point.y;
						m_position1.x = m_hit1.point.x;
						m_position1.y = m_hit1.point.y;
						m_position2.x = m_hit2.point.x;
						m_position2.y = m_hit2.point.y;
						
						DebugUtils.Log("m_position0" + m_position0);
						DebugUtils.Log("m_position1" + m_position1);
						DebugUtils.Log("m_position2" + m_position2);
						
						OnThreeFingerTwistStart(new ThreeFingerTwistGestureEventArgs(m_hit0.point, m_hit1.point, m_hit2.point));
						m_state = GestureState.InProgress;
					}
				}
				break;
			
			case GestureState.InProgress:
				// Any count other than three, fewer or more, ends the twist.
				if(touches.Length != 3)
				{
					DebugUtils.Log("Less than 3 fingers");
					OnThreeFingerTwistEnded(new ThreeFingerTwistGestureEventArgs(m_hit0.point, m_hit1.point, m_hit2.point));
					m_state = GestureState.Ended;
				}
				else
				{
					if(AnyFingerCanceled(touches)) 
					{
						DebugUtils.Log("Any finger cancelled");
						OnThreeFingerTwistEnded(new ThreeFingerTwistGestureEventArgs(m_hit0.point, m_hit1.point, m_hit0.point));
						m_state = GestureState.Ended;
					}
					else if(AllFingersMoving(touches)) 
					{
						DebugUtils.Log("All finger are moving");
						
						// The angles are measured from the positions of the last update to the
						// current touches, so each delta is the change since the last frame.
						Vector2 current0 = TouchToPlane(touches[0].position);
						Vector2 current1 = TouchToPlane(touches[1].position);
						Vector2 current2 = TouchToPlane(touches[2].position);
						SignedAngularGap(current0, current1, current2,
							m_position0, m_position1, m_position2);
						m_position0 = current0;
						m_position1 = current1;
						m_position2 = current2;
						
						DebugUtils.Log("angle0 " + m_angle0);
						DebugUtils.Log("angle1 " + m_angle1);
						DebugUtils.Log("angle2 " + m_angle2);
			
						{
							DebugUtils.Log("angles are bigger than 0.1");
							// Example: per-finger deltas of 3, 4 and 5 degrees give an average of
							// 4 degrees for this step.
							float averageDelta = (m_angle0 + m_angle1 + m_angle2) / 3;
							DebugUtils.Log("averageDelta " + averageDelta);
							OnThreeFingerTwistInProgress(new DeltaEventArgs(averageDelta));
						}
					}
				}
				break;	
		}

	}

	public override void UpdateMouse()
	{
	}
	
	// Projects a screen position onto the plane through the sprite facing along z and keeps x,y.
	private Vector2 TouchToPlane(Vector2 screenPos)
	{
		// Intersects the touch ray with a plane of normal Vector3.forward through the sprite's
		// position and returns the hit point's x,y.
		Ray ray = camera.ScreenPointToRay(screenPos);
		Plane plane = new Plane(Vector3.forward, threeFingernGUI.transform.position);
		float distance;
		plane.Raycast(ray, out distance);
		Vector3 point = ray.GetPoint(distance);
		return new Vector2(point.x, point.y);
	}
	

	void SignedAngularGap(Vector2 finger0, Vector2 finger1, Vector2 finger2, Vector2 refPos0, Vector2 refPos1, Vector2 refPos2)
	{
		Vector2 threadCenterOnScreen;
		// The sprite's world x,y is the twist center; current and reference positions become unit
		// directions from it, so only angle, not distance from the center, affects the result.
		threadCenterOnScreen.x = threeFingernGUI.transform.position.x;
		threadCenterOnScreen.y = threeFingernGUI.transform.position.y;
		
		Vector2 m_finger0ToCenter = (finger0 - threadCenterOnScreen).normalized;
		Vector2 m_finger1ToCenter = (finger1 - threadCenterOnScreen).normalized;
		Vector2 m_finger2ToCenter = (finger2 - threadCenterOnScreen).normalized;
		
		Vector2 prevPosition0ToCenter = (refPos0 - threadCenterOnScreen).normalized;
		Vector2 prevPosition1ToCenter = (refPos1 - threadCenterOnScreen).normalized;
		Vector2 prevPosition2ToCenter = (refPos2 - threadCenterOnScreen).normalized;
		
		DebugUtils.Log("m_finger0ToCenter " + m_finger0ToCenter);
		DebugUtils.Log("m_finger1ToCenter " + m_finger1ToCenter);
		DebugUtils.Log("m_finger2ToCenter " + m_finger2ToCenter);
		DebugUtils.Log("m_prevPosition0ToCenter " + m_finger0ToCenter);
		DebugUtils.Log("m_prevPosition1ToCenter " + m_finger1ToCenter);
		DebugUtils.Log("m_prevPosition2ToCenter " + m_finger2ToCenter);
		
		// SignedAngle(current, previous) is positive when the previous direction lies
		// counterclockwise of the current one, that is when the finger moved clockwise; results
		// are degrees between -180 and 180.
		m_angle0 = Mathf.Rad2Deg * SignedAngle(m_finger0ToCenter, prevPosition0ToCenter);
		m_angle1 = Mathf.Rad2Deg * SignedAngle(m_finger1ToCenter, prevPosition1ToCenter);
		m_angle2 = Mathf.Rad2Deg * SignedAngle(m_finger2ToCenter, prevPosition2ToCenter);
	}
	
	
	/// <summary>
	/// False for an empty array, otherwise true only when every touch reports Moved this frame; one
	/// stationary finger makes the whole frame count as no twist.
	/// </summary>
	public static bool AllFingersMoving(params Touch[] fingers)
	{
		if (fingers.Length == 0) return false;
		foreach (Touch finger in fingers)
		{
			if (finger.phase != TouchPhase.Moved) return false;
		}
		return true;
	}
	public static bool AnyFingerCanceled(params Touch[] fingers)
	{
		if (fingers.Length == 3) return false;
		foreach (Touch finger in fingers)
		{
			if (finger.phase != TouchPhase.Canceled) return false;
		}
		return true;
	}
	
	/// <summary>
	/// Atan2 of the 2D cross product and the dot product gives the signed angle from 'from' to 'to'
	/// in radians; for (1,0) to (0,1), cross is 1 and dot 0, giving pi/2.
	/// </summary>
	public static float SignedAngle(Vector2 from, Vector2 to) {
		float cross = (from.x * to.y) - (from.y * to.x);
		return Mathf.Atan2(cross, Vector2.Dot(from, to));

	}
}
