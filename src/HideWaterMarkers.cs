using UnityEngine;

/// <summary>
/// When ShowWaterMarkers is off, hides only the first grandchild of each direct child, and only at
/// Start.
/// </summary>
public class HideWaterMarkers : CalletorBehaviour {

    //Copies structure of HideMarkers. This script picks up Spineback Draptor visualization markers and toggles them for both the wallows and the spawns.
    //this allows us to have temporary landmarks to path to that aren't visible in each session.

    public bool ShowWaterMarkers;

    public HideWaterMarkers() {
            

    }
	// Use this for initialization
	void Start () {

        if (!ShowWaterMarkers) {
            for (int i = 0; i < transform.childCount; i++) {

                Transform child = transform.GetChild(i);
                if (child != null && child.childCount > 0) {

                    Transform grandChild = child.GetChild(0);

                    if (grandChild != null) {

                        grandChild.gameObject.SetActive(false);


                    }


                }



            }
        }
        

	}
}
