using UnityEngine;

/// <summary>
/// Fog caves on and off as triggered by the player
/// </summary>
public class CaveFogTrigger : CalletorBehaviour
{
    public bool ActivateFog = false;

    private ScaryCaveCenteroid mScaryCaveCentroid;

    // Use this for initialization
    protected override void Awake()
    {
        // Looked up by name once; without that object the trigger does nothing.
        GameObject go = GameObject.Find("ScaryCaveCentroid");
        DebugUtils.AssertMessage(go != null, "CaveFogTrigger can't find ScaryCaveCentroid");
        
        mScaryCaveCentroid = go != null ? go.GetComponent<ScaryCaveCenteroid>() : null;
    }
    	
    void OnTriggerEnter(Collider other)
    {
        // Only the player's dino switches the fog; the setting is applied on entry and never
        // undone on exit.
        if (mScaryCaveCentroid != null && other.GetComponent<DinoBehavior>() == PlayerManager.Get().PlayerBehavior)
        {
            mScaryCaveCentroid.SetEffect(ActivateFog);
        }
    }
}
