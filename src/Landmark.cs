/*
 * On Start, each Landmark adds itself to the LandmarkManager list, where PathToLandmark matches it
 * by name.
 */
using UnityEngine;

public class Landmark : CalletorBehaviour {

    public string LandmarkName;
    // Use this for initialization
    public Landmark() {


    }

    void Start() {

        LandmarkManager.Get().mLandMarkerList.Add(this);


    }

}
