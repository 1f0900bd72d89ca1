using UnityEngine;

/// <summary>
/// Turns the casting of shadows on when in the area, off when not
/// </summary>
public class DinoShadowTrigger : CalletorBehaviour
{
    /// <summary>
    /// Early stage enter call check, if we get a collider of null, there is some kind of problem already
    /// </summary>
    void OnTriggerEnter(Collider other)
    {
        if (other == null)
        {
            return;
        }
        // Any dino, not only the player's, receives shadows while inside the area.
        DinoBehavior _behavior = other.gameObject.GetComponent<DinoBehavior>();
        if (_behavior != null)
            _behavior.SetReceiveShadows(true);
    }

    void OnTriggerExit(Collider other)
    {
        if (other == null)
        {
            return;
        }
        DinoBehavior _behavior = other.gameObject.GetComponent<DinoBehavior>();
        if (_behavior != null)
            _behavior.SetReceiveShadows(false);
    }
}
