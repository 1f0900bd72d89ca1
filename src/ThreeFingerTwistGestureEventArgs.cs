/*
 * Immutable event payload holding three finger positions. They are stored in constructor order and
 * read back through one getter per finger, with no reordering or checks.
 */
using UnityEngine;
using System;

public class ThreeFingerTwistGestureEventArgs : System.EventArgs
{
	public ThreeFingerTwistGestureEventArgs(Vector2 finger1, Vector2 finger2, Vector2 finger3)
	{
		m_finger_1 = finger1;
		m_finger_2 = finger2;
		m_finger_3 = finger3;
	}
	
	public Vector2 PositionFinger1
	{
		get { return m_finger_1; }
	}
	
	public Vector2 PositionFinger2
	{
		get { return m_finger_2; }
	}
	
	public Vector2 PositionFinger3
	{
		get { return m_finger_3; }
	}
	
	private Vector2 m_finger_1;
	private Vector2 m_finger_2;
	private Vector2 m_finger_3;
}
