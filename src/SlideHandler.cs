/*
 * Runs a scripted slide when the player's dinosaur enters this object's trigger. OnTriggerEnter
 * swaps the main camera and its audio listener for a child slide camera, puts the dinosaur into
 * slide mode, plays this object's animation and a looping sound, and starts a coroutine. That
 * coroutine waits for the animation to finish, then restores the main camera, listener and
 * exploration menu. It also resets this object's pose and releases the dinosaur at
 * SlideEndTransform.
 */
using System.Collections;
using System.Collections.Generic;

using UnityEngine;

//Required for slide handler
[RequireComponent ( typeof ( Animation ) )]
public class SlideHandler : CalletorBehaviour {

    //Private Variables
    Vector3 _initialPosition;
    Quaternion _initialRotation;

	public Transform SlideEndTransform;
    Animation _slideAnimation;
    Camera _slideCamera;

    AudioListener _listener;
    AudioListener mMainCameraListener;

    public bool PlayMusicSting = false;
    //NURTURING ANALYTICS DATA
    public string AchievementID;

    DinoBehavior _babyDinosaur;


	// Use this for initialization
    protected override void Awake()
    {
        base.Awake();
    }

	void Start ()
    {
        // The starting pose is saved so the coroutine can undo whatever the animation moved.
        _initialPosition = transform.position;
        _initialRotation = transform.rotation;
        _slideAnimation = animation;
        // A child Camera is required; it is switched off at once and only turned on during a
        // slide.
        _slideCamera = GetComponentInChildren<Camera>();
        _slideCamera.gameObject.SetActive(false);
        _listener = _slideCamera.gameObject.GetComponent<AudioListener>();
        mMainCameraListener = CameraManager.MainCamera.GetComponent<AudioListener>();
    }

	// Update is called once per frame
	void Update ()
    {
	}

    void OnTriggerEnter(Collider collider)
    {

        //Check if it is a Baby Dinosaur
        DinoBehavior babyDinosaur = collider.gameObject.GetComponent<DinoBehavior>();

        // Colliders without a DinoBehavior, and NPC dinosaurs, are ignored, so only the player's
        // dinosaur starts a slide.
        if (babyDinosaur == null)
        {
            return;
        }
        if(babyDinosaur.IsNPC)
        {
            return;
        }
        

        List<Transform> rootList = new List<Transform>();
        StorybookEntryMetaData metaData = new StorybookEntryMetaData();
        string eventDescText = "Slide down the lava slide";
        metaData.StorybookEvent = eStorybookEvent.eInteract;
        metaData.StorybookItem = eInteractionType.eLavaSlide;

		StorybookManager.Get.TakeScreenShot(eventDescText, 0.0f, rootList, metaData, true);

        // The dinosaur is kept for the coroutine, which moves it to the slide end.
        _babyDinosaur = babyDinosaur;

        _slideCamera.gameObject.SetActive(true);
        _listener.enabled = true;
        // The main camera's listener is turned off while the slide camera's is on, so only one
        // listener is active at a time.
        CameraManager.MainCamera.enabled = false;
        mMainCameraListener.enabled = false;

        _babyDinosaur.EnableSlide();

        _slideAnimation.Play();

        if (PlayMusicSting)
        {
            MusicManager.Get().PlaySlideSting();
        }

        // The loop follows this object's transform, starts silent and fades up to full volume over
        // three seconds.
        PlaySoundResult sound = MasterAudio.PlaySound3DFollowTransform("LavaSlideLoop", transform, 0.0f);

        if (sound != null)
        {
            sound.ActingVariation.FadeToVolume(1.0f, 3.0f);
        }


        // Menus stay hidden for the whole slide and come back as the exploration menu when the
        // coroutine finishes.
        MenuManager.Get.ShowMenuByType(MenuManager.MenuType.None);

        AchievementManager.Get.IncrementInteractionAchievement(AchievementID, 1);

        StartCoroutine("WaitForAnimation");
    }

    IEnumerator WaitForAnimation()
    {

        // The do-while yields at least one frame before checking isPlaying, so the animation
        // started above has a frame to register as playing.
        do
        {
            yield return null;
        }
        while(_slideAnimation.isPlaying);

        MasterAudio.FadeOutAllOfSound("LavaSlideLoop", 2);

        _slideCamera.gameObject.SetActive(false);
        _listener.enabled = false;
        mMainCameraListener.enabled = true;
        CameraManager.MainCamera.enabled = true; 
        MenuManager.Get.ShowMenuByType(MenuManager.MenuType.ExplorationUI);
        // The pose is reset after the cameras are swapped back, so the slide camera is already off
        // when this object jumps back.
        transform.position = _initialPosition;
        transform.rotation = _initialRotation;

        Vector3 endPos = SlideEndTransform.position;

        // The dinosaur is released at the end marker's position, not at wherever the animation
        // left this object.
        _babyDinosaur.DisableSlide(endPos);

    }
}
