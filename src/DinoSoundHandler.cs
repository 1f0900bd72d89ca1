using UnityEngine;
using System.Collections;

/// <summary>
/// Plays per-species sounds for one dinosaur, looking up MasterAudio sound names as DinosaurType
/// followed by ActionType.
/// </summary>
public class DinoSoundHandler : CalletorBehaviour
{
    /// <summary>
    /// Set by the trigger callbacks below while the dino is inside the water nav volume; it selects
    /// the footstep sound.
    /// </summary>
    public bool FootstepWater;
    DinoBehavior mBehaviour;
    string SoundName;

    public void Start()
    {
        mBehaviour = gameObject.GetComponent<DinoBehavior>();
        FootstepWater = false;
    }
    //Called via the Idle state when the animation starts, 25% chance of playing the waypoint sound
    public void PlayWaypointSound()
    {
        float roll = UnityEngine.Random.value;
        if (roll < 0.25f) {
            PlayDinoSound(PlayerManager.ActionType.Waypoint);
        }
    }

    public void NPCWaypointSound()
    {
        // Only NPC dinos start the repeating random-delay loop; the player's dino returns here.
        if (PlayerManager.Get().PlayerBehavior == mBehaviour)
        {
            return; // player's dino isn't npc
        }
        // Started by name so the coroutine can also be stopped by name through StopCoroutine.
        StartCoroutine("NPCRandomDelay");
    }

    IEnumerator NPCRandomDelay()
    {
        System.Random rand = new System.Random();
        // Next(5, 20) excludes the upper bound, so the wait is a whole number of seconds from 5 to
        // 19.
        yield return new WaitForSeconds(rand.Next(5, 20));//random delay
        PlayWaypointSound();
        // Calls itself again so the loop keeps going until the component is disabled or the dino
        // becomes the player's.
        NPCWaypointSound();
    }
    //Takes the ActionType, looks up it's equivalent sound and plays it
    public void PlayDinoSound(PlayerManager.ActionType action)
    {
        // For example, a dino type "Raptor" and the action Waypoint give the sound name
        // "RaptorWaypoint"; that name must exist in MasterAudio.
        string soundName = mBehaviour.DinosaurType.ToString() + action.ToString();

        MasterAudio.PlaySound3DFollowTransform(soundName, transform, 1.0f);
    }
    //Stops playing the dino sound specified, with a 500ms fade
    public void StopDinoSound(PlayerManager.ActionType action)
    {
        string soundName = mBehaviour.DinosaurType.ToString() + action.ToString();

        MasterAudio.FadeOutAllOfSound(soundName, 0.5f);
    }
    public void Play3DSound(string SoundName)
    {
        MasterAudio.PlaySound3DFollowTransform(SoundName, transform, 1.0f);
    }

    public void CancelIdleSounds()
    {
        CancelIdleSound1();
        CancelIdleSound2();
    }
    //Stops playing the dino SFX specified, with a 500ms fade   
    private void CancelIdleSound1()
    {
        string soundName = mBehaviour.CancelIdleSound1.ToString();

        MasterAudio.FadeOutAllOfSound(soundName, 0.5f);
    }

    //Stops playing the dino SFX specified, with a 500ms fade   
    private void CancelIdleSound2()
    {
        string soundName = mBehaviour.CancelIdleSound2.ToString();

        MasterAudio.FadeOutAllOfSound(soundName, 0.5f);
    }

    void OnTriggerEnter(Collider other)
    {
        // The match is on the exact object name, so renaming the water nav object turns off water
        // footsteps.
        if (other.gameObject.name == "dinolife_water_nav")
        {
            FootstepWater = true;
        }
    }
    void OnTriggerExit(Collider other)
    {
        if (other.gameObject.name == "dinolife_water_nav")
        {
            FootstepWater = false;
        }
    }

    public void PlayFootstepSound() 
    {
        if (!FootstepWater) {
            MasterAudio.PlaySound3DFollowTransform("Footstep", transform, 1.0f);
        }
        else {
            MasterAudio.PlaySound3DFollowTransform("FootstepWater", transform, 1.0f);
        }
    }
}
