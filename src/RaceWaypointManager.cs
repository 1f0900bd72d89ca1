/*
 * Collects the RaceWaypoint children that make up a route and, in Awake, turns each one to face
 * the next, giving drivers an ordered list with headings. GetWaypoint returns null for a missing
 * array or an out-of-range index. Enabling or disabling this component shows or hides every
 * waypoint except the last.
 */
using UnityEngine;

public class RaceWaypointManager : CalletorBehaviour
{
    public RaceWaypoint[] mWaypoints;

    // Use this for initialization
    void Awake ()
    {
        mWaypoints = GetComponentsInChildren<RaceWaypoint>();
        // Fewer than three waypoints only logs an error; the rotation step below still needs at
        // least two.
        if (mWaypoints.Length < 3)
        {
            DebugUtils.LogError("Need at least 3 waypoints for a race.");
        }

        // Each waypoint looks at the one after it, so its forward axis points along the route.
        for(int index = 0; index < mWaypoints.Length -1; ++index)
        {
            mWaypoints[index].transform.LookAt(mWaypoints[index + 1].transform.position);
        }

		//The last waypoint takes the rotation of the one before it.
        mWaypoints[mWaypoints.Length -1].transform.rotation = mWaypoints[mWaypoints.Length - 2].transform.rotation;
    }
	
	// Use this for initialization
	void Start ()
    {

	}
	
	// Update is called once per frame
	void Update ()
    {

	}

    void OnEnable()
    {
        if (mWaypoints != null)
        {
            // The loop stops one short of the end, so the final waypoint is never toggled here.
            for (int index = 0; index < mWaypoints.Length - 1; ++index)
            {
                mWaypoints[index].gameObject.SetActive(true);
            }
        }
    }

    void OnDisable()
    {
        if(mWaypoints != null)
        {
            for (int index = 0; index < mWaypoints.Length - 1; ++index)
            {
                mWaypoints[index].gameObject.SetActive(false);
            }
        }
    }

    //DEBUG FUNCTIONS
    void OnDrawGizmos()
    {
        Gizmos.color = Color.magenta;

        // Gizmo lines join the waypoints in array order, so the drawn route shows the order
        // drivers follow.
        for (int index = 1; index < mWaypoints.Length; ++index)
        {
            Gizmos.DrawLine(mWaypoints[index - 1].transform.position, mWaypoints[index].transform.position);
        }
    }



    public int GetTotalWaypoints()
    {
        return mWaypoints.Length;
    }

    public RaceWaypoint GetWaypoint(int iIndex)
    {
        if(mWaypoints == null)
        {
            return null;
        }
        if(iIndex < 0 || iIndex >= mWaypoints.Length)
        {
            return null;
        }

        return mWaypoints[iIndex];
    }
}
