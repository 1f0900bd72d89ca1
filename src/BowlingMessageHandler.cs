/*
 * Shows a timed strike banner: ShowStrikeMessage fades the root in with its leaf and icon scale
 * tweens, Update counts HideAfter seconds down and then reverses them all, and the alpha tween's
 * finish callback deactivates the root after a fade-out. mTimeLeft drives the cycle, positive
 * while counting and -1 when idle.
 */
using UnityEngine;

/// <summary>
/// To hanle messages.
/// </summary>
public class BowlingMessageHandler : CalletorBehaviour
{
	private enum Direction
	{
		FADE_IN,
		FADE_OUT
	}
	
	private UISprite mSprite;
	
	/// <summary>
	/// The root piece sprite.
	/// </summary>
	public UILabel Heading;
	
	public TweenScale[] Leaves;
	
	public TweenScale IconTween;
	
	public GameObject StrikeTweenRoot;
	
	public float HideAfter = 3f;
	
	private TweenAlpha mAlphaTween;
	
	private Direction mDirection;
	
	private float mTimeLeft;
	
	public static BowlingMessageHandler Get;
	

	protected override void Awake()
	{
		base.Awake();
		
		Get = this;
		StrikeTweenRoot.SetActive(false);
		
	}

	
	/// <summary>
	/// Start this instance.
	/// </summary>
	void Start()
	{
		mAlphaTween = StrikeTweenRoot.GetComponent<TweenAlpha>();
		mSprite = StrikeTweenRoot.GetComponent<UISprite>();
		mAlphaTween.AddOnFinished(OnFinishTween);
		
		Heading.text = TextManager.Get.RequestText( "WORD_STRIKE");
		
		// -1 marks idle, so Update does nothing and ShowStrikeMessage is accepted.
		mTimeLeft = -1;
	}
	
	private void Update ()
	{
		if ( mTimeLeft > 0 )
		{
			mTimeLeft -= Time.deltaTime;
			if ( mTimeLeft <= 0 )
			{
				PlayFadeOut();
				mTimeLeft = -1;
			}
		}
	}
	
	/// <summary>
	/// Shows the strike message.
	/// </summary>
	public void ShowStrikeMessage()
	{
		// A request during the countdown is rejected, but during the fade-out mTimeLeft is already
		// -1, so a new strike restarts the fade-in.
		if (mTimeLeft > 0)
		{
			DebugUtils.LogError( "We playing a strike message Already ! - Sam" );
			return;
		}
		
		PlayFadeInto();
	}
	
	/// <summary>
	/// Plays the fade out.
	/// </summary>
	private void PlayFadeOut()
	{
		mDirection = Direction.FADE_OUT;
		mAlphaTween.PlayReverse();
		
		foreach ( TweenScale current in Leaves )
		{
			current.PlayReverse();
		}
		
		IconTween.PlayReverse();
	}
	
	/// <summary>
	/// Plays the fade into.
	/// </summary>
	private void PlayFadeInto( )
	{
		// Resets alpha to the tween's start value before activating, so the root does not appear
		// at the alpha left by the last run.
		Color color = mSprite.color;
		color.a = mAlphaTween.from;
		mSprite.color = color;
		
		StrikeTweenRoot.SetActive(true);
		mDirection = Direction.FADE_IN;
		mAlphaTween.PlayForward();
		
		foreach ( TweenScale current in Leaves)
		{
			current.PlayForward();
		}
		
		IconTween.PlayForward();
		mTimeLeft = HideAfter;
	}
	
	private void OnFinishTween()
	{
		// This callback also fires after the fade-in, so the direction check keeps the root active
		// then.
		if (mDirection == Direction.FADE_OUT)
		{
			StrikeTweenRoot.SetActive(false);
		}
	}
}
