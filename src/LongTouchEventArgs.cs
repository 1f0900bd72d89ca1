/*
 * Event data for a press that is in progress or ending: the pointer position plus start and
 * current times. Duration subtracts them, so a start of 2.0 and a current time of 3.5 give 1.5.
 */
using UnityEngine;
using System;

public class LongTouchEventArgs : EventArgs 
{
	private Vector2 m_position;
	private float m_startTime;
	private float m_currentTime;

	public LongTouchEventArgs(Vector2 position, float startTime, float currentTime) 
	{
		m_position = position;
		m_startTime = startTime;
		m_currentTime = currentTime;
	}

	public Vector2 Position
	{
		get { return m_position; }
	}

	public float Duration
	{
		get { return m_currentTime - m_startTime; }
	}

	public float StartTime {
		get { return m_startTime; }
	}

	public float CurrentTime {
		get { return m_currentTime; }
	}
}
