using UnityEngine;
using System.Collections.Generic;

public class RailCameraPath : CalletorBehaviour
{
    #region Variables/Properties
    public float Duration;
    public float Speed;
    public bool UseSpeed;
    public iTween.EaseType PathEaseType = iTween.EaseType.linear;

    public int SplineSubdivisions = 20;				    //The number of "sub division" used to create smooth steps if there is a curve

    private bool mPathValid;
    #endregion

    #region MonoBehaviour
    public bool ValidPath
    {
        get { return mPathValid; }
    }

    public void OnDrawGizmos()
    {
        // Runs in the editor every gizmo pass, rebuilding the list and array for each segment.
        List<Vector3> mWaypoints = CreatePath();
        if(mWaypoints.Count == 0)
            return;

        // With the default of 20 subdivisions, the interval is 0.05, so segments run from 0 to 1
        // along the path.
        var interval = 1f / SplineSubdivisions;						// calculates the size of the interval used between sub divisions to create a smooth curve

        for (var k = 0; k < SplineSubdivisions; k++)
        {
            var start = iTween.PointOnPath(mWaypoints.ToArray(), k * interval); 	// Calculates the start point of the line, arguments are all waypoints, percentage
            var end = iTween.PointOnPath(mWaypoints.ToArray(), (k + 1) * interval);

            Gizmos.DrawLine(start, end);										// Draws the line
        }
    }
    #endregion

    #region Public
    public void SetupPath()
    {
        List<Vector3> mWaypoints = CreatePath();
        // An invalid path creates no camera at all.
        if(mWaypoints.Count > 0)
            CreateCamera(mWaypoints);
    }
    public List<Vector3> CreatePath()
    {
        // Waypoint order is hierarchy order, so reordering children reorders the path.
        Transform[] allWaypoints = GetComponentsInChildren<Transform>(); 			 // Retrives the transforms of all the waypoints as objects inside of a array
        List<Vector3> mWaypoints = new List<Vector3>(); 							// Creates a new list of waypoints which will contain the actual Vector3 positions of the waypoints

        // Fewer than four transforms, this one included, means fewer than three waypoints, and an
        // empty list comes back. The null check on a list just created is always true.
        if (allWaypoints.Length > 3 && mWaypoints != null)     			     	// If the count >3 as well as the new list of waypoints existing 	
        {
            foreach (Transform ind in allWaypoints)
            {	// Loop through every waypoint
                // GetComponentsInChildren includes this object's own transform, so it is skipped
                // to keep only child waypoints.
                if (ind != this.transform) 							// If the waypoint isn't the first index (which is the actuall gameobject) - if we try and work it into the waypoint list we get errors
                    mWaypoints.Add(ind.position); 					// Add the waypoint to the list of Vector waypoint positions
            }
        }
        return mWaypoints;
    }
    public void CreateCamera(List<Vector3> xPathList)
    {
        GameObject cam = GameObject.Instantiate(BoatManager.Get.RailCameraController, CameraManager.MainCamera.transform.position, CameraManager.MainCamera.transform.rotation) as GameObject;
        RailCameraController cc = cam.GetComponent<RailCameraController>();
        // If the prefab lacks a RailCameraController, the instantiated object is left in the scene
        // without a path.
        if (cc == null)
            return;

        cc.SetPath(xPathList, Speed, Duration, UseSpeed, PathEaseType);
        cc.SetTarget(PlayerManager.Get().PlayerBehavior.gameObject);
    }
    #endregion
}
