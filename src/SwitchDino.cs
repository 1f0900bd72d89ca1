/*
 * Click handler that deactivates every direct child of the K_Player object and then activates
 * Activate, so Activate ends up on even if it is one of those children.
 */
using UnityEngine;

public class SwitchDino : MonoBehaviour {

    public GameObject Activate;
    private GameObject mPlayerObj;

    // Use this for initialization
    void Start () {
        mPlayerObj = GameObject.Find("K_Player");
    }

    //Update is called once per frame
    void Update () {
    }

    void OnClick()
    {
        if (mPlayerObj != null)
        {
            foreach (Transform child in mPlayerObj.transform)
            {
                child.gameObject.SetActive(false);
            }
        }
        Activate.SetActive(true);
    }
	

}
