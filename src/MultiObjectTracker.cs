/*
 * Turns this object every frame to look at the average position of the assigned targets.
 */
using UnityEngine;
using System.Collections.Generic;


public class MultiObjectTracker : CalletorBehaviour 
{
	public List <Transform> TargetList = new List <Transform> ();
	
	Vector3 Centeroid = Vector3.zero;

	void Start ()
	{
		
	}
	
	void Update ()
	{
		float fMinX = float.MaxValue;
		float fMinY = float.MaxValue;
		
		float fMaxX = float.MinValue;
		float fMaxY = float.MinValue;
		
		Centeroid = Vector3.zero;
		int iCount = 0;
		
		foreach(Transform tgt in TargetList)
		{
			// Destroyed or empty slots are skipped and left out of the count, so a list of three
			// with one null averages the other two.
			if(tgt == null) continue;
			
			if(tgt.position.x < fMinX)
			{
				fMinX = tgt.position.x;
			}
			
			if(tgt.position.x > fMaxX)
			{
				fMaxX = tgt.position.x;
			}
			
			if(tgt.position.y < fMinY)
			{
				fMinY = tgt.position.y;
			}
			
			if(tgt.position.y > fMaxY)
			{
				fMaxY = tgt.position.y;
			}
			
			Centeroid += tgt.position;
			iCount++;
		}
		
		// With no valid targets the previous orientation is kept and no division by zero happens.
		if(iCount == 0) return;
		
		Centeroid = Centeroid/(float)iCount;
		
		transform.LookAt( Centeroid );
	}

	void OnDrawGizmos()
	{

	}
}
