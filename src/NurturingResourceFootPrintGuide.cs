/*
 * Leaves alternating paw prints on the terrain behind a moving object while SetFootprints has them
 * turned on. Each time the object has moved more than 2 units since the last print, Update spawns
 * the optional particle effect and drops a ray onto the terrain layer beside the object,
 * alternating sides. Where the ray hits, it places a pooled print. Prints placed this way are kept
 * in a list and switched off when this component is disabled or destroyed.
 */
using System.Collections.Generic;
using UnityEngine;

public class NurturingResourceFootPrintGuide : CalletorBehaviour
{
    public NcParticleSystem PFX;
    public float PFXDelay;
    public GameObject PawPrint;

    float mPFXTimer = 0f;
    bool bSwitchFoot;

    Vector3 mLastPosition;
    private List<GameObject> mPawPrintList = new List<GameObject>();

    int mFloorLayer;
    bool mFootprints = false;

    // Use this for initialization
    void Start ()
    {

        // NameToLayer gives a layer index, and shifting it turns that index into the bit mask
        // Raycast expects.
        mFloorLayer = 1 << LayerMask.NameToLayer("Terrain");
        mPFXTimer = 0.0f;
    }
	
	// Update is called once per frame
	void Update ()
    {

        if (!mFootprints)
        {
            return;
        }

        bool placePaw = false;

        if (Vector3.Distance(mLastPosition, transform.position) > 2f)
        {
            placePaw = true;
        }

        if (placePaw)
        {
            if (PFX != null)
            {
                Instantiate(PFX, transform.position, Quaternion.identity);
            }

            if (PawPrint != null)
            {
                RaycastHit hitInfo;
                // The ray starts 1000 units above the object so it meets the terrain surface from
                // above. The half-unit sideways offset flips on each print, so prints go right,
                // then left.
                Vector3 pos = transform.position + (Vector3.up * 1000);

                if (bSwitchFoot)
                {
                    pos += transform.right * 0.5f;
                }
                else
                {
                    pos -= transform.right * 0.5f;
                }

                bSwitchFoot = !bSwitchFoot;

                if (Physics.Raycast(pos, Vector3.down, out hitInfo, float.MaxValue, mFloorLayer))
                {
                    //find close up normal
                    Quaternion rot = Quaternion.FromToRotation(Vector3.up, hitInfo.normal);
                    // The object's facing is tilted onto the hit surface by applying the rotation
                    // from world up to the ground normal.
                    Quaternion footstep = rot * Quaternion.LookRotation(transform.forward, Vector3.up);

                    GameObject pawPrint = ObjectPooler.Get().GetPooledObject();
                    if (pawPrint!= null)
                    {
                        // The print is lifted 0.025 units so it sits just above the ground point
                        // that was hit.
                        pawPrint.transform.position = hitInfo.point + (Vector3.up * 0.025f);
                        pawPrint.transform.rotation = footstep;
                        pawPrint.SetActive(true);
                        mPawPrintList.Add(pawPrint);
                    }
                }
            }

            mPFXTimer = PFXDelay;
            mLastPosition = transform.position;
        }
    }

    public void SetFootprints(bool bFootprints)
    {
        mFootprints = bFootprints;
        // Resetting the last position means the first print appears only after 2 units of new
        // movement, not at once because of an old position.
        mLastPosition = transform.position;
    }

    void OnDisable()
    {
        // The pooled prints are only deactivated, not destroyed, and the list is emptied so they
        // are not touched again.
        foreach (GameObject pawPrint in mPawPrintList)
        {
            pawPrint.SetActive(false);
        }
        mPawPrintList.Clear();
    }

    void OnDestroy()
    {
        foreach (GameObject pawPrint in mPawPrintList)
        {
            pawPrint.SetActive(false);
        }
        mPawPrintList.Clear();
    }   
}
