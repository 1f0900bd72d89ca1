/*
 * Drives a short-lived bee swarm that makes the player's dino turn around, chases the main
 * camera's position while keeping to the ground, and removes itself after mBeeSwarmLife seconds.
 * Start sets up the sound, the achievement count and a random screenshot delay. Update advances
 * the lifetime counter, which also triggers a single storybook screenshot once the delay has
 * passed. The SoundLength coroutine fades the loop out over the last two seconds.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

public class BeeBehavior : CalletorBehaviour
{
    readonly float mBeeSwarmSpeed = 12f;
    readonly float mBeeSwarmHeight = 1.5f;
    readonly float mBeeSwarmLife = 10f; 
    float mCurrentBeeSwarmLife = 0.0f;
    Transform mPlayerTransform;

    float mPictureDelay;
    bool mTakenPicture;

    //---------------------------------------------------------------
    // BeeBehavior Unity Framework Methods
    //---------------------------------------------------------------

    void Start()
    {
        DinoBehavior lDinoBehavior = PlayerManager.Player.GetComponent<DinoBehavior>();
        
        if (lDinoBehavior != null)
        {
            lDinoBehavior.AboutTurn(true);
        }

        // Get the camera transform
        mPlayerTransform = CameraManager.MainCamera.transform;
        // Play the buzzy bee sound
        MasterAudio.PlaySound3DFollowTransform("BeeSwarmLoop", transform);
        StartCoroutine("SoundLength");
        AchievementManager.Get.IncrementInteractionAchievement("eBeeSwarm", 1);

        mPictureDelay = Random.Range(0.5f, 1.5f);
    }

    void Update()
    {
        // Destroy the gameobject after its lifespan has expired
        if (mCurrentBeeSwarmLife >= mBeeSwarmLife)
            Destroy(gameObject);
        // Destroy takes effect at the end of the frame, so the rest of this Update still runs on
        // the final frame.
        mCurrentBeeSwarmLife += Time.deltaTime;

        if (mTakenPicture == false)
        {
            if (mCurrentBeeSwarmLife >= mPictureDelay)
            {
                TakePicture();
                mTakenPicture = true;
            }
        }

        // Translate towards the player transform
        Vector3 lBeePosition = transform.position;
        // Points from the swarm to the camera, so the swarm moves 12 units per second straight at
        // it; the ground raycast below then overrides its height.
        Vector3 lPlayerX = mPlayerTransform.position - lBeePosition;

        // Translate in world space, so the move holds even if the swarm is rotated.
        transform.Translate(lPlayerX.normalized * Time.deltaTime * mBeeSwarmSpeed, Space.World);

        // Align our height to the terrain
        RaycastHit lHit;
        // Casting from 10 units up with unlimited length finds the ground even after the chase has
        // carried the swarm below it; the swarm then sits 1.5 units above the hit point.
        Vector3 lStartPos = transform.position + new Vector3(0f, 10f, 0f);

        if (Physics.Raycast(lStartPos, Vector3.down, out lHit, float.PositiveInfinity, NavigationManager.Get.LayerMaskWalkable))
        {
            transform.position = new Vector3(transform.position.x, lHit.point.y + mBeeSwarmHeight, transform.position.z);
        }
    }

    IEnumerator SoundLength()
    {
        // With a 10 s life the fade starts at 8 s and ends as the swarm is destroyed.
        yield return new WaitForSeconds(mBeeSwarmLife - 2f);
        MasterAudio.FadeOutAllOfSound("BeeSwarmLoop", 2f);
    }
    
    public void TakePicture()
    {
        List<Transform> lEmptyList = new List<Transform>();
        StorybookEntryMetaData lStorybookEntryMetaData = new StorybookEntryMetaData();
        string lStorybookCaption = "Was chased by bees!";

        lStorybookEntryMetaData.StorybookEvent = eStorybookEvent.eVisual;
        lStorybookEntryMetaData.StorybookItem = eInteractionType.eBeeSwarm;

        StorybookManager.Get.TakeScreenShot(lStorybookCaption, 0.0f, lEmptyList, lStorybookEntryMetaData, true, true);
    }
    
}
