/*
 * Plays a one-time fly-away when the player enters the trigger. The flyaway clip and the take-off
 * sound start, and after the wait all children are deactivated. mDarwinPlaying blocks repeats
 * until Reset, which DarwinFlyAwayReset calls; Reset restores the idle clip and reactivates the
 * children.
 */
using UnityEngine;
using System.Collections;

public class DarwinFlyAway : MonoBehaviour 
{
	private bool mDarwinPlaying;
    public Transform SoundSource;
	
	// Use this for initialization
	void Start () 
	{
		mDarwinPlaying = false;
		DarwinEnterIdle();
	}
	
	void OnTriggerEnter(Collider other)
	{		
		if(other.gameObject != PlayerManager.Get().PlayerBehavior.gameObject)
            return;
				
		DarwinEvents();
	}

    public void Reset()
    {
        mDarwinPlaying = false;
        animation.Play("idle");
        
        for(int i = 0; i < transform.childCount; i++)
        {
            transform.GetChild(i).gameObject.SetActive(true);
        }
    }
	
	private void DarwinEvents()
	{
		if(mDarwinPlaying == true)
			return;
		
		mDarwinPlaying = true;
		
		animation.Play("flyaway");
        MasterAudio.PlaySound3DFollowTransform("DarwinopterusTakeFlight",SoundSource);
		StartCoroutine("WaitForAnimToEnd");
	}
	
	private IEnumerator WaitForAnimToEnd()
	{
		// Waits for the length of the Animation component's default clip.
		yield return new WaitForSeconds(animation.clip.length);
		
		foreach (Transform child in transform)
		{
			child.gameObject.SetActive(false);
		}
	}
	
	private void DarwinEnterIdle()
	{
		animation.Play("idle");
	}
}
