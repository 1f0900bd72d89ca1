using UnityEngine;
using System.Collections.Generic;


// Master Class to manage a Dino Chase Event. 
// Has methods to Start the Chase in a random area with a given number of Opponents.
// 

public class ChaseEvent : CalletorBehaviour
{
	public RaceManager[] 	mCourses;
	public DinoBehavior     mOpponent;
	
	
	[HideInInspector]
	public int				mActiveChaseID = -1;
	
	//Cached Object References
	ChaseDinoAvatar			mChaseAvatar;
	
	// Use this for initialization
	void Start () 
	{
		// Courses are collected from children at runtime, replacing any Inspector assignment, and
		// all start inactive.
		mCourses = GetComponentsInChildren<RaceManager>();
		mActiveChaseID = -1;
		
		foreach(RaceManager raceMan in mCourses)
		{
            raceMan.gameObject.SetActive(false);
		}

	}
	
	// Update is called once per frame
	void Update ()
	{
		// A running course that reports it is no longer initialised is treated as the end of this
		// chase.
		if(mActiveChaseID != -1)
		{
			RaceManager activeRace = mCourses[mActiveChaseID];
			if(activeRace != null && activeRace.IsInitialised() == false)
			{
				EndEvent();
			}
		}
	}
	
	/// <summary>
	/// Returns itself when a course was started, or null with no courses or no opponent, so
	/// ChaseManager stays idle.
	/// </summary>
	public ChaseEvent StartEvent()
	{
		if(mCourses.Length > 0)
		{
			List<DinoBehavior> arrRacers = new List<DinoBehavior>();
			arrRacers.Add(PlayerManager.Get().PlayerBehavior);
			if(mOpponent != null)
			{
				arrRacers.Add (mOpponent);
				// Int Random.Range excludes the upper bound, so any course index from 0 to
				// Length-1 can be picked.
				mActiveChaseID = UnityEngine.Random.Range(0, mCourses.Length);
                mCourses[mActiveChaseID].gameObject.SetActive(true);

                // The course object is activated before InitialiseRace so its components are
                // running when racers are set up.
                mCourses[mActiveChaseID].InitialiseRace(arrRacers);

				//Disable Chase Avatar
				mChaseAvatar.gameObject.SetActive(false);

                if (InputManager.Get().IsInputLocked)
                {
                    InputManager.Get().IsInputLocked = false;
                }

				return this;
			}
		}
		return null;
	}
	
	/// <summary>
	/// Assumes an active chase; mActiveChaseID of -1 would index out of range.
	/// </summary>
	public void EndEvent()
	{
        mCourses[mActiveChaseID].gameObject.SetActive(false);
		mActiveChaseID = -1;
		
		//Enable Chase Avatar
		mChaseAvatar.gameObject.SetActive(true);
		
	}
	
	public RaceManager GetCurrentRaceManager()
	{
		if(mActiveChaseID > -1)
		{
			return mCourses[mActiveChaseID];
		}
		return null;
	}
	
	public bool ChaseFinished()
	{
		return (mActiveChaseID == -1) ? true : false;
	}

	public void SetAvatar(ChaseDinoAvatar chaseDinoAvatar)
	{
		mChaseAvatar = chaseDinoAvatar;
	}
	
}
