/*
 * Plays the legacy Animation clips on a cutscene object and, for a camera item, reports when the
 * first clip finishes. Awake collects the clip names in the Animation component's order, and
 * PlayAnimation plays the first one. Only on an object with a Camera does a coroutine watch for
 * that clip to wrap around. The coroutine then raises AnimationFinished, which CutsceneVariation
 * uses to end the cutscene, marks the item as played, and either deactivates the object or plays
 * the second clip.
 */
using UnityEngine;
using System.Collections.Generic;
using System.Collections;

public class CutsceneItemHandler : CalletorBehaviour
{
	public bool KeepItemAfter;
	
	private Animation _animation;
	private string _currentAnimationName = string.Empty;
	private List<string> _animationNames = new List<string>();
	private bool _isCutSceneAnimationPlayed = false;
	
	public bool IsCutSceneAnimationPlayed
	{
		get
		{
			return _isCutSceneAnimationPlayed;
		}
	}
	
	public delegate void AnimationFinishedHandler(object sender);
	public event AnimationFinishedHandler AnimationFinished;
	
	protected override void Awake()
	{
		base.Awake();
		
		_animation = gameObject.animation;
		if(_animation == null)
		{
			Animator animator  = GetComponent<Animator>();
			if(animator == null)
			{
				DebugUtils.LogWarning("CutsceneItemhandler.Start - animator is null - may be a problem");
				return;
			}
			
			_animation = animator.animation;
		}
		
		if(_animation != null)
		{
			// Enumerating an Animation yields its AnimationState entries. Index 0 is treated as
			// the cutscene clip and index 1 as the follow-up clip.
			foreach (AnimationState animationState in _animation)
			{
				_animationNames.Add(animationState.name);
			}
		}
	}
	
	public void PlayAnimation()
	{		
		if(_animation == null) return;
		if(_animationNames.Count == 0) return;
		
		_currentAnimationName = _animationNames[0];
		
		PlayAnimationByCurrentname();
		
		Camera camera = GetComponent<Camera>();
		
		// Only items carrying a Camera are watched for completion. Other items just play.
		if(camera == null) return;
		
		StartCoroutine(WaitUntilAnimationIsFinished());
	}
	
	IEnumerator WaitUntilAnimationIsFinished()
	{        
        // A clip of zero length counts as finished at once.
        if (_animation[_currentAnimationName].length > 0)
        {
            float fLastTime = 0.0f;

            bool bFinished = false;
            while (!bFinished)
            {
                yield return null;

                // The clip counts as finished when normalizedTime drops below the previous frame's
                // value, for example 0.98 followed by 0.02, which happens when the clip wraps back
                // to its start.
                if (_animation[_currentAnimationName].normalizedTime < fLastTime)
                    bFinished = true;

                fLastTime = _animation[_currentAnimationName].normalizedTime;
            }            
        }
        
		OnAnimationFinished();
		
		_isCutSceneAnimationPlayed = true;
		
		IsItemKeptAfterCutScene();
	}
	
	void OnAnimationFinished()
	{
		if(AnimationFinished != null)
		{
			AnimationFinished(this);
		}
	}
	
	void IsItemKeptAfterCutScene()
	{
		if(KeepItemAfter == false)
		{
			gameObject.SetActive(false);
			return;
		}

		_currentAnimationName = _animationNames[1];
		PlayAnimationByCurrentname();
	}
	
	void PlayAnimationByCurrentname()
	{
		animation.Play(_currentAnimationName);
	}
}
