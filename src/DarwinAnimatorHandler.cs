/*
 * Drives two character animators in response to BRIMENIXInteractionManager events: thinking when a
 * question is asked, talking on a reply, and idle when construction starts. PlayFlyingInAnimation
 * runs a fly-by coroutine that then shows the talking animator through ShowDarwinNow.
 * HideTalkingDarwinAnimation plays the exit state and deactivates the talking animator once it
 * ends. While the talking animator is in its idle blend tree, Update picks a new random idle
 * variant once per loop.
 */
using System;
using UnityEngine;

public class DarwinAnimatorHandler : CalletorBehaviour
{
    public Animator FlyingAnimator;

    public Animator TalkingAnimator;

    public Camera RenderingCam;

    /// <summary>
    /// Only the x of this viewport point is used, in SetTalkingDarwinRight.
    /// </summary>
    public Vector3 TalkingAnimatorViewPortPosition;
   
    private const string ANIMATION_NAME = "flyby";

    private const string IS_EXIT_TRIGGER = "IsExit";
    private const string IS_IDLE_TRIGGER = "IsIdle";
    private const string IS_THINK_TRIGGER = "IsThink";
    private const string IS_TALK_TRIGGER = "IsTalk";

    private const string EXIT_ANIMATION_NAME = "exit";

    private const string IDLE_INDEX_NAME = "IdleIndex";

    const int IDLE_MAX_INDEX = 4;

    Vector3 SCREEN_POSITION = new Vector3(0.95f, 0f,0f);

    Vector3 mInitialPositionOfFlyingDarwin; 

    /// <summary>
    /// Gate so that only one new idle index is chosen per loop of the blend tree.
    /// </summary>
    bool mIsReset = true;

    /// <summary>
    /// Read by ShowDarwinNow to decide whether to restart the talk trigger.
    /// </summary>
    public bool IsTalking = false;

    protected override void Awake()
    {
        base.Awake();
		mInitialPositionOfFlyingDarwin = FlyingAnimator.gameObject.transform.localPosition;
    }

    void OnEnable()
    {
        // Both animators start hidden on every enable; only the talking one is repositioned.
        FlyingAnimator.gameObject.SetActive(false);
        TalkingAnimator.gameObject.SetActive(false);

        SetTalkingDarwinRight();
    }

	void Start () 
    {
        // Removed again in OnDestroy; the manager must exist at both points.
        BRIMENIXInteractionManager.Get().AskedQuestion += HandleAskedQuestion;
        BRIMENIXInteractionManager.Get().BRIMENIXReplyed += HandleBRIMENIXReplyed;
        BRIMENIXInteractionManager.Get().StartConstructingQuestion += HandleStartContructingQuestion;
	}

    private void HandleStartContructingQuestion(object sender, EventArgs e)
    {
        SetIdleAnimation();
    }

    private void HandleBRIMENIXReplyed(object sender, EventArgs e)
    {
        Talk();

        SetTalkingDarwinRight();

    }

    private void HandleAskedQuestion(object sender, EventArgs e)
    {
        TalkingAnimator.SetTrigger(IS_THINK_TRIGGER);

        SetTalkingDarwinRight();
    }

    void Update()
    {
        UpdateBlendTree();
    }

    void OnDestroy()
    {
        BRIMENIXInteractionManager.Get().AskedQuestion -= HandleAskedQuestion;
        BRIMENIXInteractionManager.Get().BRIMENIXReplyed -= HandleBRIMENIXReplyed;
        BRIMENIXInteractionManager.Get().StartConstructingQuestion -= HandleStartContructingQuestion;
    }

	public void SetIdleAnimation()
	{
		TalkingAnimator.SetTrigger(IS_IDLE_TRIGGER);
	}

	private void Talk()
	{
		TalkingAnimator.SetTrigger(IS_TALK_TRIGGER);
	}

	public void PlayFlyingInAnimation(bool delay = true)
	{
		TalkingAnimator.gameObject.SetActive(false);
		// Shows the talking animator only when the coroutine ends.
		StartCoroutine(WaitUntillFlyAnimationFinish());
	}

	public void HideTalkingDarwinAnimation()
	{
		FlyingAnimator.gameObject.SetActive(false);
        // Started by name so ShowDarwinNow can stop it with StopCoroutine(string), which affects
        // only coroutines started by name.
        StartCoroutine("ExitTalkingAnimation");
	}

	public void ShowDarwinNow()
	{
		// Cancels a running exit so it cannot deactivate the talking animator right after it is
		// shown.
		StopCoroutine("ExitTalkingAnimation");
		FlyingAnimator.gameObject.SetActive(false);

        SetTalkingDarwinRight();
		TalkingAnimator.gameObject.SetActive(true);

		if(IsTalking)
		{
			Talk();
		}
	}

	private void UpdateBlendTree()
	{
		AnimatorStateInfo stateInfo = TalkingAnimator.GetCurrentAnimatorStateInfo(0);               
		
		// Acts only while the base layer is in the IdleBlendTree state.
		if (stateInfo.nameHash != Animator.StringToHash("Base Layer.IdleBlendTree")) return;

		float normalizedTime = stateInfo.normalizedTime;
		// This is the progress within the current loop; for example, a normalizedTime of 2.995
		// gives 0.995.
		float decimalPart = normalizedTime - (float)Math.Truncate(normalizedTime);

		// Early in a loop (≤0.1) the gate re-arms, so the ≥0.99 check below fires once per loop
		// rather than on every late frame.
		if (decimalPart <= 0.1f && !mIsReset)
		{
			mIsReset = true;
		} 
		
		if (decimalPart >= 0.99f && mIsReset)
		{
			ResetIdleBlendTreeAnimation();
		}
	}

	private void ResetIdleBlendTreeAnimation()
	{
		// The integer Range excludes its maximum, so the index is 0 to 3.
		int index = UnityEngine.Random.Range(0, IDLE_MAX_INDEX);
		TalkingAnimator.SetFloat(IDLE_INDEX_NAME, index);
		mIsReset = false;
	}

	public void SetTalkingDarwinRight()
	{
        Vector3 screenPosition = RenderingCam.ViewportToWorldPoint(TalkingAnimatorViewPortPosition);
        Vector3 flyingPosition = TalkingAnimator.transform.position;

        // Only x is taken from the projected point; y and z keep the animator's current position.
        flyingPosition.x = screenPosition.x;
		TalkingAnimator.transform.position = flyingPosition;

	}

    private System.Collections.IEnumerator ExitTalkingAnimation()
    {
		SetTalkingDarwinRight();
		TalkingAnimator.gameObject.SetActive(true);

        TalkingAnimator.SetTrigger(IS_EXIT_TRIGGER);
        MusicManager.Get().FadeMusic(1.0f, 2.0f);

        // Waits a frame so the exit trigger can start its transition before the state is checked.
        yield return null;

        // Loops until the "exit" state is current and at least 95% played.
        while(!TalkingAnimator.GetCurrentAnimatorStateInfo(0).IsName(EXIT_ANIMATION_NAME) || TalkingAnimator.GetCurrentAnimatorStateInfo(0).normalizedTime  < 0.95f)
        {
            yield return null;
        }

        TalkingAnimator.gameObject.SetActive(false);
    }

    private System.Collections.IEnumerator WaitUntillFlyAnimationFinish()
    { 
        FlyingAnimator.gameObject.SetActive(true);
        FlyingAnimator.Play(ANIMATION_NAME);
        MasterAudio.PlaySound("DarwinFlyBy");
        MusicManager.Get().FadeMusic(0.25f, 2.0f);

        // Checks whatever state is current, then waits one more second before showing the talking
        // animator.
        while(FlyingAnimator.GetCurrentAnimatorStateInfo(0).normalizedTime < 0.95f)
        {        
            yield return 1;
        }

        yield return new WaitForSeconds(1f);

        ShowDarwinNow();
    }
}
