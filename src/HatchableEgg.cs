/*
 * Counts player taps on an egg shell during the hatching cutscene. Register subscribes to single
 * taps and hides the nurturing icons, and Unregister reverses both; the mRegistered flag makes
 * repeated calls do nothing. A tap counts when a ray from the cutscene camera hits the EggShell
 * layer while IsPlayerTap is false. Update clears IsPlayerTap once the Tap state is 90% done, so
 * the next tap can count.
 */
using UnityEngine;
using System;

public class HatchableEgg : CalletorBehaviour
{
	public int NumTaps = 3;

	private int mTapCount = 0;
	
	private bool mRegistered = false;
	private int mLayerMask;
	
	private Animator mAnimator;
	
	void Start()
    {
        // Turns the layer index into a bitmask so the raycast tests only that layer. For example,
        // layer 9 would become 1 << 9 = 512.
        mLayerMask = 1 << LayerMask.NameToLayer("EggShell");
        mAnimator = GetComponent<Animator>();
    }

	void Update()
    {
		if(mRegistered == true && mAnimator != null)
        {
			// Checks the state on layer 0. A normalizedTime above 0.9 means the Tap clip is in its
			// last tenth.
			if(mAnimator.GetCurrentAnimatorStateInfo(0).normalizedTime > 0.9f && mAnimator.GetCurrentAnimatorStateInfo(0).IsName("Tap"))
            {
				mAnimator.SetBool("IsPlayerTap", false);
            }
        }
    }

	public void Register()
	{
		if(mRegistered == true)
			return;
		
		DebugUtils.LogMessage(" Registering EggHandler");
		InputManager.Get().Tap.Single += HandleSingle;
		mTapCount = 0;
		mRegistered = true;
		
		if(mAnimator != null)
			mAnimator.Play("idle");
		
		NurturingIconHandler.Get().HideNurturingIcons();
	}
	
	public void Unregister()
	{
		if(mRegistered == false)
			return;
		
		DebugUtils.LogMessage(" Unregistering EggHandler");
		InputManager.Get().Tap.Single -= HandleSingle;
		mRegistered = false;
				
		NurturingIconHandler.Get().ShowNurturingIcons();
	}
	
	public int GetTapCount()
	{
		return mTapCount;
	}

	private void HandleSingle(object sender, GestureEventArgs e)
	{
		Camera camera = HatchingCutsceneHandler.Get().GetCutsceneCamera();
		if(camera == null)
			return;
			
		RaycastHit hitInfo;
		Ray ray = camera.ScreenPointToRay(e.Position);
		// Rays reach at most 1000 units.
		if (Physics.Raycast(ray, out hitInfo, 1000f, mLayerMask) == true)        
		{
			if(mAnimator.GetBool("IsPlayerTap") == false)
			{		
				mTapCount++;
				
				if(mAnimator != null)
				{
					mAnimator.SetBool("IsPlayerTap", true);
					MasterAudio.PlaySound("EggBreak");
				}
					
				
				// Reaching NumTaps, three by default, only logs here. The count stays readable
				// through GetTapCount and keeps rising with further taps.
				if(mTapCount >= NumTaps)
				{					
					DebugUtils.Log("HatchEgg");
					
				}
			}
		}
	}
}
