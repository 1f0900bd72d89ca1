/*
 * Resets the linked DarwinFlyAway when the player's own GameObject enters this trigger.
 */
using UnityEngine;

public class DarwinFlyAwayReset : MonoBehaviour 
{
    public GameObject LandDarwin;

    void OnTriggerEnter(Collider other)
    {
        if (other.gameObject == PlayerManager.Get().PlayerBehavior.gameObject)
        {
            LandDarwin.GetComponent<DarwinFlyAway>().Reset();
        }
    }
}
