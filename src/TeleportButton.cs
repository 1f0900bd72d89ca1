/*
 * On click, switches the player to the dinosaur type set in DinoType.
 */
using UnityEngine;

public class TeleportButton : CalletorBehaviour
{
    
    public PlayerManager.DinosaurType DinoType;

    void OnClick()
    { 
        PlayerManager.Get().SetPlayerByType(DinoType, true);
    }
}
