/*
 * Event data holding one screen position, set at construction and read-only afterward.
 */
using UnityEngine;
using System;

public class GestureEventArgs : EventArgs 
{
	private Vector2 m_position;
	
	public GestureEventArgs(Vector2 position) 
	{
		m_position = position;
	}
	
	public Vector2 Position
	{
		get { return m_position; }
	}
}
