/*
 * Builds a NavMesh path through the race waypoints and moves this object along it with iTween,
 * leaving footprints while it travels. Update adds one waypoint-to-waypoint segment per frame
 * until the last waypoint is reached. It then drops points closer than half a unit and calls
 * PlotPath. CompletedPathing, called by iTween at the end of the move, turns the footprints off.
 * Disabling the object puts it back at its Awake position, and enabling it again replots a
 * finished path.
 */
using System;
using System.Collections.Generic;
using UnityEngine;


public class ShowWaypointPath : CalletorBehaviour
{
    public List<Vector3> mPath;
    public float mJourneyLength;
    public RaceWaypointManager mWaypointManager;

    private int mGeneratedPathIndex;
    private bool mPathGenerated;

    private bool mPathPlotted;

    private Vector3 mPosition;
    private NurturingResourceFootPrintGuide mFootPrintGuide;

    protected override void Awake()
    {
        base.Awake();
        // The start position is stored before anything moves the object, so OnDisable can put it
        // back here.
        mPosition = this.transform.position;
    }
	// Use this for initialization
    void Start ()
    {
        mPath = new List<Vector3>();
        mFootPrintGuide = GetComponent<NurturingResourceFootPrintGuide>();
    }

    void OnEnable()
    {
        if(mPathGenerated)
        {
            PlotPath();
        }
    }

    void OnDisable()
    {
        this.transform.position = mPosition;
    }

    public int GenerateFootfallPath(int currentIndex)
    {
        int waypointIndex = currentIndex;
        // A segment is only tried when a next waypoint exists. On success all its corners are
        // added and the returned index moves forward by one. On failure the same index comes back,
        // so Update tries that segment again next frame.
        if (waypointIndex + 1 < mWaypointManager.mWaypoints.Length)
        {
            NavMeshPath path = new NavMeshPath();
            bool successfulPath = NavMesh.CalculatePath(mWaypointManager.mWaypoints[waypointIndex].transform.position, mWaypointManager.mWaypoints[waypointIndex + 1].transform.position, NavMesh.AllAreas, path);
            if(successfulPath)
            {
                foreach(Vector3 pathPoint in path.corners)
                {
                    mPath.Add(pathPoint);
                }
                waypointIndex += 1;
            }
            else
            {
                DebugUtils.Log("No Path :(");   
            }
        }

        return waypointIndex;
    }
	// Update is called once per frame
    //Generate the path.
	void Update ()
    {

        if (!mPathGenerated)
        {
            if (mGeneratedPathIndex <= mWaypointManager.mWaypoints.Length - 1)
            {
                mGeneratedPathIndex = GenerateFootfallPath(mGeneratedPathIndex);
                // Generation ends once the index reaches the last waypoint, that is, after
                // segments 0→1 through (n-2)→(n-1) have all succeeded.
                if (mGeneratedPathIndex == mWaypointManager.mWaypoints.Length - 1)
                {
                    List<Vector3> pathToPrune = new List<Vector3>();
                    pathToPrune.Add(mPath[0]);
                    // Each point is compared with the raw point before it, not with the last kept
                    // one. For example, corners at 0, 0.3 and 1.0 along a line keep 0 and 1.0 and
                    // drop 0.3. A corner that repeats where one segment ends and the next begins
                    // is dropped the same way.
                    for (int index = 1; index < mPath.Count; ++index)
                    {
                        float magnitude = (mPath[index] - mPath[index - 1]).magnitude;
                        if (magnitude >= 0.5f)
                        {
                            pathToPrune.Add(mPath[index]);
                        }
                    }
                    mPath = pathToPrune;

                    mPathGenerated = true;
                    PlotPath();

                }
            }
        }
    }

    void OnDrawGizmos()
    {

        Gizmos.color = Color.yellow;

        foreach(Vector3 pathPos in mPath)
        {
            Gizmos.DrawSphere(pathPos, 0.1f);
        }
        
    }

    public void PlotPath()
    {
    	// The object first turns toward the first point of the path.
    	Vector3 StartingVector = mPath[0] - this.transform.position;
    
       StartingVector.Normalize();
        Quaternion lookRotation = Quaternion.LookRotation ( StartingVector, new Vector3 (0, 1, 0));
        
        this.transform.rotation = lookRotation; //orient towards the first point of the path
        
        // iTween then moves it through every point in mJourneyLength seconds at constant speed,
        // turning to follow the path. When the move ends, iTween sends CompletedPathing to this
        // object.
        iTween.MoveTo(gameObject, iTween.Hash("path", mPath.ToArray(), "time",mJourneyLength,
                                              "oncomplete", "CompletedPathing", "easetype", "linear", "orienttopath", true, "lookahead",0.2f));
        
        // Footprints start with the move and stay on until CompletedPathing.
        mFootPrintGuide.SetFootprints(true);
        mPathPlotted = true;
    }
    

    public void ClearPath()
    {
        mPathPlotted = false;
    }

    public void CompletedPathing()
    {
        mFootPrintGuide.SetFootprints(false);
        DebugUtils.Log("Pathing Complete");
    }
}
