/*
 * A musical bone that registers in a shared static list and plays an impact sound when PlaySound
 * is called. Each hit advances its own playlist through a four-step cycle of unmute, next song,
 * next song and mute, with particles and animation for each step. The static FirstTrigger flag is
 * shared by all bones: the first hit after a Reset calls BoneyardMusicTrigger.SendNextLoop, which
 * starts every bone's playlist from FirstClipName so the trigger can keep them in step. Start must
 * run before GetClipCurrentTime or any playback call, because it looks up the controller.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

public class BoneyardObject : MonoBehaviour 
{		
	public BoneyardAnimationHandler AnimationHandler;
	public string FirstClipName;
	/// <summary>
	/// Shared by every bone. Any bone's Reset sets it back to true, and the next PlaySound on any
	/// bone clears it.
	/// </summary>
	public static bool FirstTrigger;	
	/// <summary>
	/// CheckTriggerCounter and the MusicNotes coroutines index this array up to 5, so it needs at
	/// least six emitters.
	/// </summary>
	public ParticleEmitter[] MusicParticles;
	
	/// <summary>
	/// The playlist that corresponds to this bone.
	/// </summary>
	public PlaylistType _playlistType;
	public ImpactType impactType;
	
	public float TriggerCounter;

	public bool UsesAnimationHandler;

		
	ParticleEmitter mDustEmitter;
	
	/// <summary>
	/// The _controller for the playlist instanced by the _playlistType
	/// </summary>
	PlaylistController _controller;
	
	float _timeEmitting;
	float _maxTimeEmitting = 10;
	bool _IsEmitting;
	string _playlistName = string.Empty;
	
	bool _initialised;
	
	/// <summary>
	/// Filled in Awake and emptied in OnDestroy. BoneyardMusicTrigger walks it to sync, reset and
	/// start all bones.
	/// </summary>
	public static List<BoneyardObject> sBoneyardObjectList = new List<BoneyardObject>();
	
	public enum PlaylistType
	{
		PlaylistControllerClaves,
	 	PlaylistControllerGuiro,
		PlaylistControllerLog,
		PlaylistControllerMarimba,
		PlaylistControllerSnare,
		PlaylistControllerXylo
	}
	
	public enum ImpactType
	{
		ImpactBone,
	 	ImpactLog,
		ImpactRibcage,
		ImpactSpine,
	}
	
	/// <summary>
	/// Reads or moves the playback position of the controller's active audio source.
	/// BoneyardMusicTrigger uses it to line the bones up.
	/// </summary>
	public float GetClipCurrentTime
	{
		get { return _controller.ActiveAudioSource.time; }
		set{ _controller.ActiveAudioSource.time = value; }
	}
	
	void Awake()
	{
		sBoneyardObjectList.Add(this);
		
		mDustEmitter = gameObject.GetComponentInChildren<ParticleEmitter>();		
	}

	void Start () 
	{
		// The enum member name is used as the controller name, so each member must match an
		// existing playlist controller.
		_playlistName = _playlistType.ToString();
	
		_controller = PlaylistController.InstanceByName(_playlistName);
		
		Reset();
	}
	
	void Update () 
	{

	}

	void OnDestroy()
	{
		sBoneyardObjectList.Remove(this);
	}

	/// <summary>
	/// Returns the bone to idle: the step counter goes to 0 and all music particles stop. The
	/// animation stops either on this bone's handler or through the shared BoneyardAnimation reset.
	/// </summary>
	public void Reset()
	{
		FirstTrigger = true;
	
		TriggerCounter = 0;
		
		foreach(ParticleEmitter particleEmitter in MusicParticles)
		{
			particleEmitter.emit = false;
		}
		
		if(UsesAnimationHandler)
		{
			AnimationHandler.StopAnimation();
		}
		else
		{
			BoneyardAnimation.Get().ResetAnims();	
		}
	}

	/// <summary>
	/// Plays the sound. Called by external scripts. Can be triggered by anything
	/// </summary>
	public void PlaySound()
	{
		PlayImpactSound(impactType);
		
		// Runs only on the first hit after a Reset. All playlists go silent at once, then every
		// bone's playlist is restarted together.
		if(FirstTrigger)
		{
			MasterAudio.FadeAllPlaylistsToVolume(0,0);
			FirstTrigger = false;
			
			BoneyardMusicTrigger.Get().SendNextLoop();
			BoneyardAnimation.Get().SetAllAnimsActive();
		}
			
		var screenShotPointList = new List<Transform>();
		var storyEntry = new StorybookEntryMetaData();
		var screenShotCaption = "Played on the musical bones";
		
		storyEntry.StorybookEvent = eStorybookEvent.eInteract;
		storyEntry.StorybookItem = eInteractionType.eBoneyard;
		
		// Every hit, first or not, records a storybook screenshot before the step counter
		// advances.
		StorybookManager.Get.TakeScreenShot(screenShotCaption,0,screenShotPointList,storyEntry,true);

		CheckTriggerCounter();	
	}
	
	void OnTriggerEnter(Collider other)
	{
		if(other.gameObject != PlayerManager.Player)
		{ return; }
		
		PlayerManager.Get().PlayerBehavior.PlayBoneyardSound(true);

	}
	
	void OnTriggerExit(Collider other)
	{
		if(other.gameObject != PlayerManager.Player)
		{ return; }	
		
		PlayerManager.Get().PlayerBehavior.PlayBoneyardSound(false);
	}

	/// <summary>
	/// Manages playback of music. Waits for 4 triggers before it finishes the loop
	/// </summary>
	private void CheckTriggerCounter()
	{	
		TriggerCounter ++;
		
		// Step 4 is checked first and returns early. The playlist fades out and advances a song,
		// particles 4 and 5 from step 3 are switched off, and the counter returns to 0 so the next
		// hit starts again at step 1.
		if(TriggerCounter == 4)
		{
			MutePlaylist();
			PlayNextLoop();
			TriggerCounter = 0;
			
			MusicParticles[4].emit = false;
			MusicParticles[5].emit = false;
			
			if(!UsesAnimationHandler)
			{
				BoneyardAnimation.Get().Animation4();
			}
			
			return;
		}
		
		
		// Step 1 fades the playlist in, and steps 2 and 3 each advance to the next song. Hits 1 to
		// 5 give: unmute; next; next; mute plus next; then unmute again.
		if(TriggerCounter == 1)
		{
			UnmutePlaylist();	
			
			StartCoroutine("MusicNotes1");
		
			if(UsesAnimationHandler)
			{
				AnimationHandler.PlayAnimation();
			}
			else
			{
				BoneyardAnimation.Get().Animation1();
			}
		}
		else if(TriggerCounter == 2)
		{
			PlayNextLoop();
			
			StartCoroutine("MusicNotes2");
			
			if(UsesAnimationHandler)
			{
				AnimationHandler.PlayAnimation();
			}
			else
			{
				BoneyardAnimation.Get().Animation2();
			}
		}
		else if (TriggerCounter == 3)
		{
			PlayNextLoop();
			
			StartCoroutine("MusicNotes3");
			
			if(UsesAnimationHandler)
			{
				AnimationHandler.PlayAnimation();
			}
			else
			{
				BoneyardAnimation.Get().Animation3();
			}
		}	
	}
	
	private void PlayNextLoop()
	{
		_controller.PlayNextSong();
	}

	private void UnmutePlaylist()
	{
		_controller.FadeToVolume(1);
	}
	
	private void MutePlaylist()
	{
		_controller.FadeToVolume(0);
		
		if(UsesAnimationHandler)
		{
			AnimationHandler.StopAnimation();
		}	
	}
	
	private void PlayImpactSound(ImpactType impactType)
	{
		// Each impact type plays the MasterAudio sound of the same name, attached to this bone.
		switch(impactType)
		{
			case ImpactType.ImpactBone:
			MasterAudio.PlaySound3DFollowTransform("ImpactBone",transform);
			break;
			
			case ImpactType.ImpactLog:
			MasterAudio.PlaySound3DFollowTransform("ImpactLog",transform);
			break;
			
			case ImpactType.ImpactRibcage:
			MasterAudio.PlaySound3DFollowTransform("ImpactRibcage",transform);
			break;
			
			case ImpactType.ImpactSpine:
			MasterAudio.PlaySound3DFollowTransform("ImpactSpine",transform);
			break;
		}
	}
	
	public void ReceiveNextLoop()
	{
		// Starts the playlist on FirstClipName and then advances one song, so every bone begins
		// from the same point when SendNextLoop calls this.
		_controller.TriggerPlaylistClip(FirstClipName);
		PlayNextLoop();
		
		_initialised = true;
	}
	
	/// <summary>
	/// Each MusicNotes coroutine turns off the previous step's emitter pair, turns on its own pair
	/// for ten seconds, then turns it off.
	/// </summary>
	IEnumerator MusicNotes1()
	{
		MusicParticles[0].emit = true;
		MusicParticles[1].emit = true;
		
		yield return new WaitForSeconds(10);
		
		MusicParticles[0].emit = false;
		MusicParticles[1].emit = false;
	}
	
	IEnumerator MusicNotes2()
	{
		MusicParticles[0].emit = false;
		MusicParticles[1].emit = false;
		
		MusicParticles[2].emit = true;
		MusicParticles[3].emit = true;
		
		yield return new WaitForSeconds(10);
		
		MusicParticles[2].emit = false;
		MusicParticles[3].emit = false;
	}
	
	IEnumerator MusicNotes3()
	{
		MusicParticles[2].emit = false;
		MusicParticles[3].emit = false;
		
		MusicParticles[4].emit = true;
		MusicParticles[5].emit = true;
		
		yield return new WaitForSeconds(10);
		
		MusicParticles[4].emit = false;
		MusicParticles[5].emit = false;
	}
}
