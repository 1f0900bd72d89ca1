/*
 * Runs the boneyard area. When the main camera enters the trigger, it stops other playlists, fires
 * the tutorial event and sends every dino follower to a nav-mesh point near the trigger. When the
 * camera leaves, it resets every registered BoneyardObject and fades back to explore music. After
 * a bone calls SendNextLoop, Update keeps moving all bone clips to one playback time until they
 * agree. Other scripts reach the instance through Get.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

public class BoneyardMusicTrigger : MonoBehaviour 
{	
	public BoneyardObject boneyardObject;
	
	bool mIsBoneyardMusicActive;
	/// <summary>
	/// Set in Awake, so Get returns whichever instance woke last.
	/// </summary>
	private static BoneyardMusicTrigger sBoneyardMusicTrigger = null;
	private Vector3 mCenterPoint;
		
     public static BoneyardMusicTrigger Get()
     {
         return sBoneyardMusicTrigger;
     }
	
	void Awake()
	{
       sBoneyardMusicTrigger = this;
      
		// Snaps the trigger's position to the nearest nav-mesh point within 100 units, so
		// followers get a reachable destination.
		NavMeshHit hit;
		NavMesh.SamplePosition(transform.position,out hit,100f,NavMesh.AllAreas);
		mCenterPoint = hit.position;
	}

	void Start () 
	{	

	}
	
	void Update () 
	{
		
		// Any follower that has switched to another control system is sent back to the centre each
		// frame while the music is active.
		if(mIsBoneyardMusicActive)
		{	
			List<DinoBehavior> dinos = PlayerManager.Get().ListDinoFollowers();
			
			foreach(DinoBehavior d in dinos)
			{
				if(d.GetNavigationHandler().GetCurrentControlSystem() != eControlSystem.eWalkToPoint)
				{
					d.GetNavigationHandler().SetControlMethod(eControlSystem.eWalkToPoint);
					d.GetNavigationHandler().WalkToPointController.SetPosition(mCenterPoint);
				}
			}
		}
		
		// Syncing starts only after SendNextLoop sets _isInitialised and stops once _isSync is
		// set. StopBoneyardActivity clears both flags.
		if(!_isInitialised)
			{ return; }
		
		if(_isSync)
			{ return; }
		
		float boneyardClipTime = 0;
		int boneyardObjectCount = BoneyardObject.sBoneyardObjectList.Count;
		int counter = 0;
			
		for(int i = 0; i < boneyardObjectCount; ++i)
		{
			BoneyardObject boneyardObject = BoneyardObject.sBoneyardObjectList[i];
			
			// The first non-zero clip time becomes the reference. A clip with a different time is
			// moved to it and not counted, so a frame counts as synced only when no clip needed
			// moving. For times 2.0, 2.0, 1.5 the counter ends at 2 of 3, the third clip is set to
			// 2.0, and the check repeats next frame.
			if(boneyardClipTime == 0)
			{
				boneyardClipTime = boneyardObject.GetClipCurrentTime;
				counter++;
			}
			else
			{
				float newClipTime = boneyardObject.GetClipCurrentTime;
				
				if(newClipTime != boneyardClipTime)
				{
					boneyardObject.GetClipCurrentTime = boneyardClipTime;
				}
				else
				{
					counter++;
				}
			}
		}	
		
		if(counter == boneyardObjectCount)
		{
			_isSync = true;
		}
	}
	
	void OnTriggerEnter(Collider other)
	{
		if(other.gameObject.tag != "MainCamera")
		{  return;	}
		
		EnterBoneyard();
	}
	
	void OnTriggerExit(Collider other)
	{
		if(other.gameObject.tag != "MainCamera")
		{  return;	}
		
		if(!mIsBoneyardMusicActive)
		{
			return;
		}
		
		StopBoneyardActivity();
	}
	
	public void StopBoneyardActivity()
	{
		if(!mIsBoneyardMusicActive)
		{  return;	}
		
		foreach(BoneyardObject bo in BoneyardObject.sBoneyardObjectList)
		{
			bo.Reset();
		}
		
		_isInitialised = false;
		_isSync = false;

		List<DinoBehavior> dinos = PlayerManager.Get().ListDinoFollowers();
			
		foreach(DinoBehavior d in dinos)
		{
			d.GetNavigationHandler().SetControlMethod(eControlSystem.eFollowPlayer);
		}
	
		StartCoroutine("ExitBoneyard");
	}
	
	public void SendNextLoop()
	{
		for(int i = 0; i < BoneyardObject.sBoneyardObjectList.Count; i++)
		{
			BoneyardObject boneyardObject = BoneyardObject.sBoneyardObjectList[i];
			
			boneyardObject.ReceiveNextLoop();
		}
		
		_isInitialised = true;
	}
	
	public void EnterBoneyard()
	{
		// Cancels a pending exit, so coming back during the fade does not stop the playlists a few
		// seconds later.
		StopCoroutine("ExitBoneyard");
		mIsBoneyardMusicActive = true;
		
		MusicManager.Get().StartCoroutine("StopAllPlaylists",3);	
		
		TutorialUIManager.Get().TriggerTutorialEvent(TutorialUIManager.Events.Boneyard);
		
		List<DinoBehavior> dinos = PlayerManager.Get().ListDinoFollowers();
			
		foreach(DinoBehavior d in dinos)
		{
			d.GetNavigationHandler().SetControlMethod(eControlSystem.eWalkToPoint);
			d.GetNavigationHandler().WalkToPointController.SetPosition(mCenterPoint);
		}
	}
	
	IEnumerator ExitBoneyard()
	{
		mIsBoneyardMusicActive = false;
		
		MasterAudio.FadeAllPlaylistsToVolume(0,5);
		
		// Waits two seconds past the five-second fade before stopping the playlists and starting
		// explore music.
		yield return new WaitForSeconds(7);
		
		MasterAudio.StopAllPlaylists();
		
		MusicManager.Get().AllMusicPlayingFalse();
		MusicManager.Get().PlayExploreMusic();	
	}
	
	bool _isSync;
	bool _isInitialised;
}
