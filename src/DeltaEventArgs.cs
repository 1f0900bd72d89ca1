/*
 * Event payload carrying one rotation angle delta, set once in the constructor and exposed
 * read-only afterwards.
 */
using UnityEngine;

public class DeltaEventArgs : System.EventArgs
{
	private float m_rotationAngleDelta;

	public DeltaEventArgs(float rotationAngleDelta){
		m_rotationAngleDelta = rotationAngleDelta;
	}
	public float rotationAngleDelta{
		get { return m_rotationAngleDelta; }
	}
}
