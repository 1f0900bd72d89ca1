using UnityEngine;

/// <summary>
/// Marks a point on a race route; RaceWaypointManager collects these in child order.
/// </summary>
public class RaceWaypoint : CalletorBehaviour
{
    public bool FinishPoint;
    // Use this for initialization
    void Awake ()
    {

	}
	
	// Use this for initialization
	void Start ()
    {

	}
	
	// Update is called once per frame
	void Update ()
    {

	}
}
