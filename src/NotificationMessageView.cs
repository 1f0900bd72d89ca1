/*
 * Animates one notification panel in and out with NGUI tweens. Each Show variant fills the labels
 * and calls PlayFadeInto, which activates the object and plays the alpha, leaf and icon tweens
 * forward; HideNotification plays them in reverse. OnFinishTween is hooked to the alpha tween.
 * After a fade-in it starts the after-appear tween; after a fade-out it deactivates the panel and
 * notifies the parent NotificationMessageQueue. It can also spawn a particle effect once.
 */
using UnityEngine;

[RequireComponent(typeof(TweenAlpha), typeof(UISprite))]
public class NotificationMessageView : CalletorBehaviour {
	
	enum Direction
	{
		FADE_IN,
        FADE_OUT,
	}

    public float HideAfter  = 3.0F;
    public UILabel Heading;
    public UILabel SubHeading;
    public TweenScale[] Leaves;
    public TweenScale IconTween;
    public UITweener OnBecomeVisibleTween;


    private TweenAlpha mAlphaTween;
    private UISprite mSprite;
    private NotificationMessageQueue mMessageQueue;
	/// <summary>
	/// Read in OnFinishTween to tell whether the alpha tween finished appearing or disappearing.
	/// </summary>
	private Direction mDirection;
    private bool mShowParticalEffect;
    private GameObject mParticalPrefab;

    public NotificationMessageQueue.TypeOfNotification NotificationType
    {
        set;
        get;
    }
	protected override void Awake()
	{
		base.Awake();
		mAlphaTween = GetComponent<TweenAlpha>();
		mSprite = GetComponent<UISprite>();
		mMessageQueue  = GetComponentInParent<NotificationMessageQueue>();
        gameObject.SetActive (false);
		mAlphaTween.AddOnFinished(OnFinishTween);
        
	}

    //this function clears the sub heading and shows only the heading ,
    // heading can be achivement , area or collectable
	public void ShowWithHeadingOnly (string heading)
		{
            Heading.text = heading;
            if (SubHeading != null)
            {
                SubHeading.text = string.Empty;
            }     
			PlayFadeInto();
            mShowParticalEffect = false;
		}


    // this function show notification in full format
    //  heading and sub heading of the notification.
    public void Show(string heading, string subHeading)
    {
        Heading.text = heading;
        // Unlike ShowWithHeadingOnly, this requires SubHeading to be assigned.
        SubHeading.text = subHeading;
        PlayFadeInto();
        mShowParticalEffect = false;
    }


    //  automat achivemnet used this function to showw in static haeding format.
    public void ShowWithStaticHeading(string subHeading)
    {
        // Heading is left untouched, so the label keeps its existing text.
        SubHeading.text = subHeading;
        PlayFadeInto();
        mShowParticalEffect = false;
    }

    public void ShowWithStaticHeading(string subHeading, GameObject particalPrefab)
    {
        SubHeading.text = subHeading;
        // The flag is set before the fade starts, so the particle spawns when that fade-in
        // finishes.
        mShowParticalEffect = true;
        mParticalPrefab = particalPrefab;
        PlayFadeInto();
    }



	public void PlayFadeInto ()
	{
        Color tempColor = mSprite.color;
        // The sprite starts at the tween's starting alpha, not the alpha it had when last hidden.
        tempColor.a = mAlphaTween.from;
        mSprite.color = tempColor;
		gameObject.SetActive(true);
		mDirection = Direction.FADE_IN;
		mAlphaTween.PlayForward();

        foreach (TweenScale leaf in Leaves)
        {
            leaf.PlayForward();
        }
        IconTween.PlayForward();
        if (OnBecomeVisibleTween    != null)
        {
            // Kept off during the fade-in; OnFinishTween turns it on once the panel is fully
            // visible.
            OnBecomeVisibleTween.enabled = false;
        }
		
	}

	public void HideNotification ()
	{
		PlayFadeOut();
		mDirection = Direction.FADE_OUT;
	}


	private void PlayFadeOut()
	{
        mAlphaTween.PlayReverse();
        foreach (TweenScale leaf in Leaves)
        {
            leaf.PlayReverse();
        }
        IconTween.PlayReverse();
	}
	
	private void OnFinishTween ()
	{
		if (mDirection == Direction.FADE_IN)
		{ 
            if (OnBecomeVisibleTween    != null)
            {
                OnBecomeVisibleTween.enabled = true;
                OnBecomeVisibleTween.PlayForward();
            }
		}
		else
		{
		
			gameObject.SetActive(false);
			mMessageQueue.OnFinishHideCurrentNotification(this);
		}

        if (mShowParticalEffect)
        {
            var emmiter = Instantiate(mParticalPrefab) as GameObject;
            // Parented under the icon with local scale one and position zero; clearing the flag
            // limits it to one spawn per Show.
            emmiter.transform.parent = IconTween.transform;
            emmiter.transform.localScale = Vector3.one;
            emmiter.transform.localPosition = Vector3.zero;
            emmiter.SetActive(true);
            mShowParticalEffect = false;
        }

	}

}
