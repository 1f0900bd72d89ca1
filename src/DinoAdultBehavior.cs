/*
 * Animates an adult dino that cycles through random idle variations and reacts when the player's
 * dino walks into its trigger. The blend tree parameter IdleSeed is picked from three values at
 * Start and again near the end of each idle loop. mIsReset acts as a latch, so only one pick
 * happens per loop. Entering the trigger fires the animator's IsBaby trigger and records a
 * storybook screenshot. The sound methods are public entry points for snoring and 3D sounds.
 */
using UnityEngine;
using System.Collections.Generic;

public class DinoAdultBehavior : CalletorBehaviour
{
    float[] mBlendTreeValues = new float[] {0.0f, 0.5f,1.0f};
    Animator mAnimator = null;
    float mIdleSeed = 0;
    bool mIsReset = true;
    bool mIsBaby = false;

    string SoundName;
    public string CancelSound1;
    public string CancelSound2;


    //---------------------------------------------------------------
    // DinoAdultBehavior Unity Framework Methods
    //---------------------------------------------------------------

    protected override void Awake()
    {
        base.Awake();
        mAnimator = gameObject.GetComponent<Animator>();
    }
    
    void Start ()
    {
        ResetIdleBlendTreeAnimation();
	}
	
	void Update ()
    {
        UpdateBlendTree();
	}

    //Reset, to select a random idle animation
    void ResetIdleBlendTreeAnimation()
    {
        // The integer Range excludes 3, so indices 0 to 2 cover all three blend values.
        int lRandomValues = Random.Range(0, 3);
        mIdleSeed = mBlendTreeValues[lRandomValues];

        mAnimator.SetFloat("IdleSeed", mIdleSeed);
        mIsReset = false;
    }

    //Update is called once per frame
    void UpdateBlendTree()
    {
        AnimatorStateInfo lCurrentBaseState = mAnimator.GetCurrentAnimatorStateInfo(0);
        float lFullPercentage = lCurrentBaseState.normalizedTime;
        // The fractional part of normalizedTime gives progress within the current loop; for
        // example, 2.995 becomes 0.995.
        float lCurrentPercentage = lFullPercentage - (float)(System.Math.Truncate(lFullPercentage));

        //Check when is about to finish
        if (lCurrentPercentage <= 0.1f && !mIsReset)
        {
            // Arms the latch once the loop is in its first 10%; the pick at 99% disarms it, so
            // only one pick happens per loop.
            mIsReset = true;
        }
        
        if (lCurrentPercentage >= 0.99f && mIsReset)
        {
            ResetIdleBlendTreeAnimation();
        }
    }

    // Event triggered when the player gets nearby
    void OnTriggerEnter(Collider other)
    {
        DinoBehavior lDinoBehavior = other.GetComponent<DinoBehavior>();

        if (lDinoBehavior == null)
            return;

        // Only the player's dino triggers this; NPC dinos are ignored.
        if (lDinoBehavior.IsNPC == true)
            return;
        
        OnBabyEnter();
    }

    public void OnBabyEnter()
    {
        mAnimator.SetTrigger("IsBaby");

        // Record Screenshot
        List<Transform> lEmptyList = new List<Transform>();
        // Without StorybookTextData the screenshot gets an empty caption and default metadata.
        string lStorybookCaption = string.Empty;
        StorybookEntryMetaData lStorybookEntryMetaData = new StorybookEntryMetaData();

        // Need to set the storybook event and item
        StorybookTextData lStorybookTextData = gameObject.GetComponent<StorybookTextData>();

        if (lStorybookTextData != null)
        {
            lStorybookEntryMetaData.StorybookEvent = lStorybookTextData.StorybookEvent;
            lStorybookEntryMetaData.StorybookItem = lStorybookTextData.StorybookItem;
            
            lStorybookCaption = lStorybookTextData.GetGameEventCaption();
        }
        
        // Adds a random delay of up to 0.3 s.
        StorybookManager.Get.TakeScreenShot( lStorybookCaption, Random.Range(0f, 0.3f), lEmptyList, lStorybookEntryMetaData, true, false );        
    }

    public void Play3DSound(string SoundName)
    {
        MasterAudio.PlaySound3DFollowTransform(SoundName, gameObject.transform);
    }

    public void StartSnoreSound()
    {
        this.audio.Play();
    }

    public void StopSnoreSound()
    {
        this.audio.Stop();
    }

    public void CancelIdleSounds()
    {        
        MasterAudio.FadeOutAllOfSound(CancelSound1, 0.5f);
        MasterAudio.FadeOutAllOfSound(CancelSound2, 0.5f);

    }
}
