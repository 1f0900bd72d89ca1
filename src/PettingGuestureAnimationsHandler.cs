/*
 * Plays idle petting animations in a fixed cycle. OnEnable subscribes to valid paddock gestures
 * and resets the idle timer. When no valid gesture arrives for 4 seconds, Update starts the next
 * animation and shows its localized name. Any valid gesture hides the animation and restarts the
 * timer. mIsPlaying keeps Update from starting another animation until a gesture stops the current
 * one.
 */
using UnityEngine;

public class PettingGuestureAnimationsHandler : CalletorBehaviour
{
    private const float DELAY_FOR_ANIMATION = 4f;
    private const string TEXT_ID_PREFIX = "PETTING_"; 

    public Animator GuesturesAnimatior;

    public UILabel AnimationNameLabel;

    private enum GuestureAnimations
    {
        LEG_UP_RIGHT,
        SNEEZE,
        ROLL,
        LEG_UP_LEFT,
        SHAKE,
        STROKE
    }
    private GuestureAnimations mLastPlaiedAnimation;
    private float mLastValidGuestureAt;
    private bool mIsPlaying;

    protected override void Awake()
    {
        base.Awake();
        // Starting from LEG_UP_LEFT (3) makes SHAKE (4) the first animation played.
        mLastPlaiedAnimation = GuestureAnimations.LEG_UP_LEFT;
        mIsPlaying = false;
    }

    private void OnEnable()
    {
    	AnimationNameLabel.text = string.Empty;
    	
    	StopPlaingAnimation();

        // Resetting here keeps an animation from firing as soon as the object is enabled.
        mLastValidGuestureAt = Time.timeSinceLevelLoad;
        InputManager.Get().ValidPaddockGuesture += HandleNewValidGuesture;
    }

    private void OnDisable()
    {
        InputManager.Get().ValidPaddockGuesture -= HandleNewValidGuesture;
    }
    // Update is called once per frame
    private void Update()
    {
        if (mIsPlaying)
        {
            return;
        }

        float timeFromLastGuesture = Time.timeSinceLevelLoad - mLastValidGuestureAt;
        if(timeFromLastGuesture > DELAY_FOR_ANIMATION)
        {
            PlayNextAnimation();
        }
    }

    public void PlayNextAnimation()
    {
        mIsPlaying = true;
        GuestureAnimations selectedAnimation = GetNextAnimation();

        GuesturesAnimatior.gameObject.SetActive(true);
        // The enum index, sent as a float, picks the clip in the blend tree; Play restarts the
        // state at time 0.
        GuesturesAnimatior.SetFloat("GuestureId", (int)selectedAnimation);
        GuesturesAnimatior.Play("BlendTreeState", 0, 0f);

        mLastPlaiedAnimation = selectedAnimation;

        // Gives ids such as "PETTING_SNEEZE".
        string textID = TEXT_ID_PREFIX + selectedAnimation.ToString();
        AnimationNameLabel.text = TextManager.Get.RequestText(textID);
        AnimationNameLabel.gameObject.SetActive(true);
    }

    private void HandleNewValidGuesture(object sender , System.EventArgs eventArgs)
    {
        if(mIsPlaying)
        {
            StopPlaingAnimation();
        }

        mLastValidGuestureAt = Time.timeSinceLevelLoad;
    }

    private void StopPlaingAnimation()
    {
       GuesturesAnimatior.gameObject.SetActive(false);
       AnimationNameLabel.gameObject.SetActive(false);
       mIsPlaying = false;
    }

    private GuestureAnimations GetNextAnimation()
    {
        int nextAnimationValue = (int)mLastPlaiedAnimation + 1;
        // There are 6 values, so STROKE (5) + 1 = 6 wraps back to LEG_UP_RIGHT (0).
        if(System.Enum.GetValues(typeof(GuestureAnimations)).Length <= nextAnimationValue)
        {
            nextAnimationValue = 0;
        }

        return (GuestureAnimations)nextAnimationValue;
    }
}
