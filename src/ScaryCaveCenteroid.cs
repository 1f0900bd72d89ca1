/*
 * While active, maps the player's distance from this object to a cave blend; SetEffect switches
 * NightTimeController into or out of the cave only when the state changes.
 */
using UnityEngine;

public class ScaryCaveCenteroid : CalletorBehaviour
{
    public float MaximumDistance;
    public float MinimumDistance;
    private bool mActive;
    
	void Update () 
    {
        if (mActive)
        {
            float fDistance = Vector3.Distance(transform.position, PlayerManager.Get().PlayerBehavior.transform.position);
            fDistance = Mathf.Clamp(fDistance, MinimumDistance, MaximumDistance);
            // With Minimum 2, Maximum 10 and a distance of 4, the ratio is 0.25 and the blend
            // 0.75; at or inside Minimum the blend is 1.
            float fRatio = (fDistance - MinimumDistance) / (MaximumDistance - MinimumDistance);
            NightTimeController.Get.UpdateTransition(1.0f - fRatio);
        }
	}

    public void SetEffect(bool bEffect)
    {
        if (bEffect == mActive) { return; }
        if (bEffect)
        {
            NightTimeController.Get.ToCave();
        }
        else
        {
            NightTimeController.Get.ToOutside();
        }

        mActive = bEffect;
    }
}
