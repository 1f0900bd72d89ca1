/*
 * Reports an interaction achievement to AchievementManager, either once in Start or when the
 * player's object enters this trigger collider. After a trigger hit, further hits are ignored
 * until Update has counted ReTriggerLength seconds. Only achievements flagged
 * InteractionAchievement are incremented.
 */
using UnityEngine;

public class AchievementComponent : CalletorBehaviour
{
    public string AchievementID;
    public bool InteractionAchievement = false;
    public bool OnTrigger;

    public float ReTriggerLength;

    bool mTriggerable;
    float mReTriggerTimer;

    protected override void Awake()
    {
        base.Awake();
        mTriggerable = true;
        mReTriggerTimer = 0.0f;
    }
    // Use this for initialization
    void Start()
    {
        if ((!OnTrigger))
        {
            RegisterAchievement();
        }
    }

    void OnTriggerEnter(Collider other)
    {
        if (!mTriggerable)
        {
            return;
        }

        // Only the player's own game object counts; any other collider entering is ignored.
        if ((PlayerManager.Get().PlayerBehavior.gameObject == other.gameObject) && (OnTrigger))
        {

            RegisterAchievement();
            mTriggerable = false;
            mReTriggerTimer = 0;
        }
    }

    void Update()
    {
        if (!mTriggerable)
        {
            mReTriggerTimer += Time.deltaTime;

            // A ReTriggerLength of zero or less re-arms the trigger on the very next frame.
            if (mReTriggerTimer >= ReTriggerLength)
            {
                mTriggerable = true;
            }
        }
    }



    void RegisterAchievement()
    {
        if (InteractionAchievement)
        {
            AchievementManager.Get.IncrementInteractionAchievement(AchievementID, 1);
            DebugUtils.Log("Achievement " + AchievementID + " Logged");
        }
    }
}
