/*
 * Keeps a shared list of landmarks and paths the player to the nearest one with a given name.
 * Landmarks add themselves from their Start, so the instance stored in Awake must already exist.
 * PathToLandmark filters the list by name, sorts the matches by distance to the player, asks the
 * NavMesh for a walkable path to the closest one and passes a successful path to the resource
 * helper for drawing.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

public class LandmarkManager : CalletorBehaviour
{

    public List<Landmark> mLandMarkerList = new List<Landmark>();
    public LandmarkManager()
    {

    }

    private static LandmarkManager sLandmarkManager = null;

    public static LandmarkManager Get()
    {
        return sLandmarkManager;
    }

    protected override void Awake()
    {

        // Only the first manager to wake becomes the one Get returns; later instances keep running
        // but are never handed out.
        if (sLandmarkManager == null) { sLandmarkManager = this; }

    }


    //Finds the landmarks with the given label, sorts them by distance to the player and renders a path to the closest one.
    public void PathToLandmark(string xDest) {

        List<Vector3> allFoundLandmarks = new List<Vector3>();

        foreach(Landmark mLandMarkEntry in mLandMarkerList)
        {
           if(mLandMarkEntry.LandmarkName == xDest)
           {
                allFoundLandmarks.Add(mLandMarkEntry.transform.position);
           }
        }

        // With no landmark of that name nothing is drawn, and the sort and path query are skipped.
        if(allFoundLandmarks.Count == 0)
        {
            return;
        }

        allFoundLandmarks.Sort(SortFunction);
        NavMeshPath path = new NavMeshPath();
        bool successfulPath = NavMesh.CalculatePath(PlayerManager.Get().PlayerBehavior.transform.position, allFoundLandmarks[0], NavigationManager.Get.NavMeshWalkableMask, path);

        if(successfulPath)
        {
		    NurturingIconHandler.Get().GetResourceHelper().RenderPath(path, allFoundLandmarks[0]);
        }
    }

    private int SortFunction(Vector3 positionA, Vector3 positionB)
    {
        float distanceA = (PlayerManager.Get().PlayerBehavior.transform.position - positionA).sqrMagnitude;
        float distanceB = (PlayerManager.Get().PlayerBehavior.transform.position - positionB).sqrMagnitude;
        // Squared distances keep the same order as real distances without a square root. The
        // difference is clamped to 1 or -1 because a plain int cast would turn 0.4 into 0 and
        // treat unequal distances as equal.
        float distanceCompare = distanceA - distanceB;
        if (distanceCompare > 0)
        {
            distanceCompare = 1;
        }
        else if (distanceCompare < 0)
        {
            distanceCompare = -1;
        }
        return (int)distanceCompare;
    }

}
