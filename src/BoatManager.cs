/*
 * Creates one boat per child station in Awake, each following the shared PathDefinition from its
 * own start index, and runs the departure cycle each frame. While the player waits to sail and
 * every boat is docked, a mind-the-gap countdown plays a repeating sound and wake particles for
 * three seconds; then all boats sail and the music starts. Other scripts read IsMindTheGap during
 * the countdown and IsBoatReadyToDepart, which is true only in the frame of departure.
 */
using UnityEngine;
using System.Collections.Generic;

public class BoatManager : CalletorBehaviour
{
	private static BoatManager mInstance;

	public GameObject RailCameraController;
	private List<BoatBehavior> _boats = new List<BoatBehavior>();
	private Collider[] _stationTriggers;
	private PathDefinition _pathDefinition;
	private float _mindTheGapCurrentWaitingTime = 0.0f;
	/// <summary>
	/// Countdown length in seconds. _mindTheGapCurrentWaitingTime accumulates frame time toward it,
	/// and a value of zero means the countdown has not started.
	/// </summary>
	private readonly float _mindTheGapWaitingTime = 3.0f;



    public static BoatManager Get { get { return mInstance; } }
    public bool PlayerIsWaitingToSail { get; set; }
    public bool IsMindTheGap { get; private set; }
    public bool IsBoatReadyToDepart { get; private set; }

    protected override void Awake()
    {
        base.Awake();

        mInstance = this;
		// Every collider under this object counts as a station trigger and is switched by
		// SetEnabled.
		_stationTriggers = gameObject.GetComponentsInChildren<Collider>();
        _pathDefinition = GetComponent<PathDefinition>();
		Object aboat = Resources.Load("BoatBehavior");
		
		// Each direct child is a station, so the number of boats equals the number of children.
		List<Transform> stations = new List<Transform>();
		foreach (Transform station in transform) 
        {
			stations.Add(station);
		}
		
		int index = 0;
		foreach(Transform station in stations)
		{
			GameObject boatGameObject = Instantiate(aboat) as GameObject;
			BoatBehavior boatBehavior = boatGameObject.GetComponent<BoatBehavior>();
			boatGameObject.name = "boat_" + index;
			boatBehavior.transform.parent = gameObject.transform.parent;
			NavMeshAgent navMeshAgent = boatBehavior.GetComponent<NavMeshAgent>() as NavMeshAgent;
			navMeshAgent.Warp(station.position);
			BoatFollowPath boatFollowPath = boatBehavior.gameObject.AddComponent<BoatFollowPath>();
			boatFollowPath.Path = _pathDefinition;
			// The boat, its start station and its path start index all share one index: the third
			// child gets boat_2, warped there, with FirstIndex 2.
			boatFollowPath.FirstIndex = index;
			boatFollowPath.InitialiseFollowPath();
			_boats.Add(boatBehavior);
			++index;
		}

        // Boats and station triggers stay off while the mainland is locked.
        SetEnabled(!NavigationManager.Get.MainlandIsLocked);
    }

    void Update()
    {
        // Reset every frame, so the true value set by MoveAllBoatsToNextStation lasts for a single
        // frame.
        IsBoatReadyToDepart = false;

        if(!IsMindTheGap)
        {
            _mindTheGapCurrentWaitingTime = 0.0f;
            CancelInvoke("PlayMindTheGapSound");
        }

        if (!PlayerIsWaitingToSail)
        {
            IsMindTheGap = false;
            return;
        }

        // The countdown runs only while the player waits and every boat is docked; either
        // condition failing stops it in the next frame.
        if(!AreAllBoatsInStation())
        {
            IsMindTheGap = false;
            return;
        }

        IsMindTheGap = true;

        // A zero timer marks the first countdown frame: the sound repeats every 1.5 seconds
        // starting now, and the wakes start.
        if(_mindTheGapCurrentWaitingTime == 0.0f)
        {
            InvokeRepeating("PlayMindTheGapSound", 0.0f, 1.5f);
            ActivateBoatParticles(true);
        }

        // At 60 fps the timer passes 3 seconds after about 180 frames, so the sound plays at 0 and
        // 1.5 and possibly at 3.0 before the boats sail.
        _mindTheGapCurrentWaitingTime += Time.deltaTime;
        if (_mindTheGapCurrentWaitingTime < _mindTheGapWaitingTime)
        {
            return;
        }

        CancelInvoke("PlayMindTheGapSound");
        _mindTheGapCurrentWaitingTime = 0.0f;
        IsMindTheGap = false;
        MoveAllBoatsToNextStation();
        PlayBoatMusic();
    }

    public void SetEnabled(bool enabled)
    {
        foreach (BoatBehavior boat in _boats)
        {
            boat.gameObject.SetActive(enabled);
        }

        foreach (Collider trigger in _stationTriggers)
        {
            trigger.enabled = enabled;
        }
    }

	public bool AreAllBoatsInStation()
	{
		foreach(BoatBehavior boatBehavior in _boats)
		{
			if(!boatBehavior.IsBoatInStation)
			{
				return false;
			}
		}
		
		return true;
	}

	public void WarpToNextStation()
	{
		foreach(BoatBehavior boatBehavior in _boats)
		{
			boatBehavior.WarpToNextStation();
		}
	}

	public BoatBehavior ClosestBoatToPosition(Vector3 position)
	{
		BoatBehavior closestBoat = null;
		// Uses straight-line distance and returns null when there are no boats.
		float smallestPath = Mathf.Infinity;

		foreach(BoatBehavior boatBehavior in _boats)
		{
			float distanceToPlayer = Vector3.Distance(position, boatBehavior.transform.position);
	        
			if(distanceToPlayer < smallestPath)
			{
                smallestPath = distanceToPlayer;
				closestBoat = boatBehavior;
			}
        }

        return closestBoat;
	}

	private void ActivateBoatParticles(bool enabled)
	{
		foreach(BoatBehavior boat in _boats)
		{
			boat.ActivateBoatParticles(enabled);
		}
	}

	private void MoveAllBoatsToNextStation()
	{
		IsBoatReadyToDepart = true;

        foreach (BoatBehavior boatBehavior in _boats)
        {
            // Sailing is handed to each boat's BoatFollowPath, added in Awake.
            BoatFollowPath boatFollowPath = boatBehavior.GetComponent<BoatFollowPath>();
            boatFollowPath.Sail();
        }
	}
	
	private void PlayMindTheGapSound()
	{
        MasterAudio.PlaySound("UI_BoatDepart");
	}
	
	private void PlayBoatMusic()
	{
        MusicManager.Get().PlayBoatMusic();

        foreach (BoatBehavior boat in _boats)
        {
            boat.PlayBoatLoop();
        }
	}

    private void StopBoat()
    {
        ActivateBoatParticles(false);
  }
}
