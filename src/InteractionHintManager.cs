using UnityEngine;
using System.Collections.Generic;

/// <summary>
/// Keeps one particle hint under this transform for each nearby pickup or landmark, re-checked at
/// most once every mMaxUpdateLength seconds.
/// </summary>
public class InteractionHintManager : CalletorBehaviour {

	
	private static InteractionHintManager sInteractionHintManager;
	
	public GameObject mPFXPrefab;
	
	bool mDebug = false;
	
	float fTimer;
	
	public float mMaxUpdateLength = 1.0f;
	
	public int mMaxNurturingTests = 5;
	public int mMaxInteractionTests = 5;
	
	public float mMaximumRange = 40f;
	public float mMinimumRange = 3f;
	
	
	public static InteractionHintManager Get()
	{
		return sInteractionHintManager;
	}
	
	protected override void Awake()
	{
		base.Awake();
		// The last instance to wake wins; Get returns null before any Awake.
		sInteractionHintManager = this;
	}
	
	void Start () 
	{
		fTimer = 0f;
	}
	
	void Update () 
	{
		fTimer += Time.deltaTime;
		// With mMaxUpdateLength 1.0 and a 60 fps frame, roughly 60 frames pass between refreshes.
		if(fTimer < mMaxUpdateLength)
		{
			//Early out to save on processing by preventing 
			//updating too often.
			return;
		}
		//Time to update again
		fTimer = 0f;
		
		//store our found targets in this list
		List<Vector3> hintTargets = new List<Vector3>();
		
		//Cache our currently visible hints
		List<Transform> currentHints = new List<Transform>();
		
		int i;
		
		//Cache the sceneHint list so that it can be compared against in the following two list walks
		{
			i=0;
			for( ; i < this.transform.childCount; i++)
			{
				currentHints.Add(this.transform.GetChild(i));
			}
		}
		
		{
			//Only test up to mMaxNurturingTests nurturing resources
			int count = Mathf.Min(NurturingResourceManager.Get().NurturingResources.Length,mMaxNurturingTests);
			for(i=0; i < count; i++)
			{
				
				Pickup pickup = NurturingResourceManager.Get().NurturingResources[i];
				// Water resources never get a hint.
				if(pickup && pickup.mInventoryItem.meInventoryType != eInteractionType.eWater)
				{
					Transform t = pickup.transform;
					
					if(t == null)
					{
						continue;
					}
					
					float Playerdistance = Vector3.Distance(PlayerManager.Get().PlayerBehavior.transform.position,t.position);
					
					//Early out for too far away, or too close
					if(Playerdistance > mMaximumRange || Playerdistance <= mMinimumRange)
					{
						continue;
					}
					hintTargets.Add(t.position);
				}
			}
		}
		
		{
			//Only test up to mMaxInteractionTests interactive pickups
			int count = Mathf.Min(NurturingResourceManager.Get().InteractivePickups.Count,mMaxInteractionTests);
			for(i=0; i < count; i++)
			{
				Transform t = NurturingResourceManager.Get().InteractivePickups[i].transform;
				
				if(t == null)
				{
					continue;
				}
				
				float Playerdistance = Vector3.Distance(PlayerManager.Get().PlayerBehavior.transform.position,t.position);
				
				//Early out for too far away, or too close
				if(Playerdistance > mMaximumRange || Playerdistance <= mMinimumRange)
				{
					continue;
				}
				hintTargets.Add(t.position);				
			}
		}
		
		
		{
			//Hints for Landmarks that need to be seen by the player
		
			int count = LandmarkManager.Get().mLandMarkerList.Count;
			for(i=0; i < count; i++)
			{
				// Unlike the pickup lists, landmarks have no null check and no test cap, so every
				// landmark is measured on each refresh.
				Transform t = LandmarkManager.Get().mLandMarkerList[i].transform;
				
				float Playerdistance = Vector3.Distance(PlayerManager.Get().PlayerBehavior.transform.position,t.position);
				
				//Early out for too far away, or too close
				if(Playerdistance > mMaximumRange || Playerdistance <= mMinimumRange)
				{
					continue;
				}
				hintTargets.Add(t.position);
			}
		}
		
		//Now that we know all of the target positions, compare them with the scene elements that are already rendered
		foreach(Vector3 newhint in hintTargets)
		{
			bool foundhint = false;
			foreach(Transform oldhint in currentHints)
			{
				// Hints are matched by position alone, so a target that moves by more than a thousandth
				// of a unit gets a new effect and its old one is destroyed below.
				if(RoughlyEquals(newhint,oldhint.position))
				{
					foundhint = true;
					break;
				}
			}
			
			//If we have already shown this hint, we don't need to do it again.
			if(foundhint == true)
			{
				continue;
			}
			// New effects are parented here so the next refresh finds them among the children.
			GameObject newFX = Instantiate(mPFXPrefab) as GameObject;
			
			if(newFX != null)
			{
				newFX.transform.parent = this.transform;
				newFX.transform.position = newhint;
			}
		}
		
		//Now we need to unshow the hints that are now redundant, i.e. they are stale
		for(i=0; i < currentHints.Count; i++)
		{
			bool foundhint = false;
			foreach(Vector3 newhint in hintTargets)
			{
				if(RoughlyEquals(currentHints[i].position,newhint))
				{
					foundhint = true;
					break;
				}
			}
			
			//If we can still see this hint in our new hint list, we don't need to remove it.
			if(foundhint == true)
			{
				continue;
			}
			
			//It's no longer needed, so remove it.
			Destroy(currentHints[i].gameObject);
		}
		
	}
	
	void OnDrawGizmos()
	{
		if(mDebug)
		{
			//Some gizmos to see if the nurturing hints are actually in the right position
			List<Transform> currentHints = new List<Transform>();
			for(int i=0; i < this.transform.childCount; i++)
			{
				currentHints.Add(this.transform.GetChild(i));
			}
			foreach(Transform hint in currentHints)
			{
				Gizmos.DrawSphere(hint.position, 1.0f);
			}
		}
	}
	
	
	
	/// <summary>
	/// Compares each axis within a fixed tolerance of a thousandth of a unit, independent of how
	/// large the world coordinates are.
	/// </summary>
	bool RoughlyEquals(Vector3 a, Vector3 b)
	{
		//Kinda doing a slightly loose equals with lower precision. Vectors are receiving small changes in
		//Values of the order of 0.000x, so this would normally fail an epsilon test, so do some loose equals
		//Using a fixed per-axis tolerance, shouldn't have any issues unless set to do fixed updates at a low enough rate.
		return Mathf.Abs(a.x-b.x) < 0.001f && Mathf.Abs(a.y-b.y) < 0.001f && Mathf.Abs(a.z-b.z) < 0.001f;
	}
	
}
