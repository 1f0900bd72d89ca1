/*
 * Turns touches or mouse clicks into single- and double-tap events. On touch, only the first touch
 * is examined each frame; its tap count routes it to one of two TapState trackers, which report a
 * tap when a touch ends after beginning without moving, cancelling or staying still too long. With
 * the mouse, every left-button release raises a single tap, and a second release within
 * m_doubleClickLimit seconds also raises a double tap.
 */
using UnityEngine;
using System;
using System.Collections;

public class TouchHold : Gesture 
{
	const float m_doubleClickLimit = 0.4f;
	const float m_lockDuration = 0.4f;

	// Events
	public delegate void TapHandler(object sender, GestureEventArgs e);
	public event TapHandler Single;
	public event TapHandler Double;

	// event methods
	protected virtual void OnSingleTap(GestureEventArgs e)
	{
		if (Single != null)
			Single(this, e);
	}
	protected virtual void OnDoubleTap(GestureEventArgs e)
	{
		if (Double != null)
			Double(this, e);
	}

	public override void Update(Touch[] touches)
	{
		foreach(Touch t in touches)
		{
			if(t.tapCount == 1)
			{
				if(m_single.Update(t))
					OnSingleTap(new GestureEventArgs(t.position));
			}
			else if(t.tapCount == 2)
			{
				if(m_double.Update(t))
					OnDoubleTap(new GestureEventArgs(t.position));
			}
			break;
		}
	}

	// simulate
	bool m_disableClicks = false;
	/// <summary>
	/// Time of the last release that could start a double click; -1 means none is pending.
	/// </summary>
	float m_doubleClickStart = -1;
	public override void UpdateMouse()
	{
		if (m_disableClicks)
			return;

		if(Input.GetMouseButtonUp(0))
		{
			Vector2 pos = new Vector2(Input.mousePosition.x, Input.mousePosition.y);
			OnSingleTap(new GestureEventArgs(pos));
			
			// Example: releases at 2.0 s and 2.3 s are 0.3 s apart, under 0.4, so the second
			// raises a double tap and clears the pending start, so a third release cannot pair
			// with it.
			if (m_doubleClickStart > 0 && Time.time-m_doubleClickStart < m_doubleClickLimit )
			{
				OnDoubleTap(new GestureEventArgs(pos));
				m_doubleClickStart = -1;
				LockClicks();
			}
			else
				m_doubleClickStart = Time.time;

		}
	}

	IEnumerator LockClicks()
	{
		m_disableClicks = true;
		yield return new WaitForSeconds(m_lockDuration);
		m_disableClicks = false;
	}

	private class TapState
	{
		public enum GestureState
		{
			Ready 		= 0,
			InProgress 	= 1,
		}
		
		/// <summary>
		/// After five stationary frames the sixth resets to Ready, so a long hold reports no tap.
		/// </summary>
		const int m_maxStationaryFrameCount = 5;

		GestureState m_state;
		int m_stationaryFrameCount;
		
		
		public bool Update(Touch touch)
		{
			switch(m_state)
			{
			case GestureState.Ready:
				if(touch.phase == TouchPhase.Began)
				{
					m_state = GestureState.InProgress;
					m_stationaryFrameCount = 0;
				}
				break;

			case GestureState.InProgress:
				switch(touch.phase)
				{
				case TouchPhase.Moved:
				case TouchPhase.Canceled:
					m_state = GestureState.Ready;
					break;
				
				case TouchPhase.Stationary:
					m_stationaryFrameCount++;
					if(m_stationaryFrameCount > m_maxStationaryFrameCount)
						m_state = GestureState.Ready;
					break;
				
				case TouchPhase.Ended:
					m_state = GestureState.Ready;
					return true;
				
				default:
					DebugUtils.LogError("State {0}, Touch phase {1} not recognised", m_state, touch.phase);
					break;
				}
				break;
			default:
				DebugUtils.LogError("Tap gesture state not recognised");
				break;
			}

			return false;
		}

	}

	private TapState m_single = new TapState();
	private TapState m_double = new TapState();
}
