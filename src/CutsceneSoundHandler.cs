/*
 * Starts the audio for a cutscene and can undo the listener changes afterwards. Playmusic mutes
 * the main camera's AudioListener, can silence ambient sound, and triggers a playlist clip and a
 * 3D sound. It then runs extra steps chosen by the sibling CutsceneHandler's type, some of them as
 * delayed coroutines. Playmusic runs either from CutsceneHandler.PlayCutScene or from Update on
 * the first frame when the handler has PlayOnStart set, and mFirstFrame stops Update from starting
 * it again. EnableListener restores the listener and ambient sound; GoingToBedCutsceneHandler
 * calls it when its cutscene finishes. The static Get returns whichever instance woke last.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

public class CutsceneSoundHandler : CalletorBehaviour
{
	public Transform SoundSource;
    public Transform SoundSource2;
	public string SoundName;
	public string PlaylistClip;
	public bool DisableAmbientSounds;
	public float WaitTime;
	
	private AudioListener mMainCameraListener;
	/// <summary>
	/// Playmusic sets this itself, so a cutscene already started through PlayCutScene is not
	/// restarted by Update.
	/// </summary>
	private bool mFirstFrame = false;
	private CutsceneHandler mCutsceneHandler;
	
	private static CutsceneSoundHandler sCutsceneSoundHandler = null;
	public static CutsceneSoundHandler Get()
	{
		return sCutsceneSoundHandler;
	}
	
	public void SetCutsceneHandler(CutsceneHandler cutsceneHandler)
	{
		mCutsceneHandler = cutsceneHandler;
	}
	
	void Awake()
	{
		sCutsceneSoundHandler = this;
	}

	void Start()
	{
		mCutsceneHandler = GetComponent<CutsceneHandler>();
		// CameraManager.MainCamera must exist by Start. Playmusic looks the listener up again if
		// it is still null.
		mMainCameraListener = CameraManager.MainCamera.GetComponent<AudioListener>();
	}
	
	void Update()
	{
		if(mCutsceneHandler == null)
			return;
		
		if(mFirstFrame == false && mCutsceneHandler.PlayOnStart == true)
		{			
			Playmusic();
			mFirstFrame = true;
		}
	}

	public void Playmusic()
	{
		mFirstFrame = true;
		if(mMainCameraListener == null)
			mMainCameraListener = CameraManager.MainCamera.GetComponent<AudioListener>();
		DisableListener();
		
		// The boat music is faded down, the cutscene playlist is set to full volume with no fade,
		// and then the clip is triggered.
		if(PlaylistClip != string.Empty)
		{
			MusicManager.Get().FadeDownBoatMusic();
			PlaylistController.InstanceByName("PlaylistControllerCutscenes").FadeToVolume(1.0f,0);
            PlaylistController.InstanceByName("PlaylistControllerCutscenes").TriggerPlaylistClip(PlaylistClip);
		}
		
		if(SoundName != string.Empty)
		{
            // The sound follows SoundSource as it moves.
            MasterAudio.PlaySound3DFollowTransform(SoundName, SoundSource);
        }
		
		// mCutsceneHandler is normally set in Start, so look it up here if Start has not run yet.
		if(mCutsceneHandler == null)
			mCutsceneHandler = GetComponent<CutsceneHandler>();
		// Types not listed here, such as TrexRiver, get no extra steps.
		switch(mCutsceneHandler.CurrentCutsceneType)
		{
			case CutsceneHandler.CutsceneType.Intro:
                PlaylistController.InstanceByName("PlaylistControllerSting").StopPlaylist(false);

                // The explore playlist fades to silence over half a second and is stopped only in
                // the completion callback, once the fade has ended.
                PlaylistController.InstanceByName("PlaylistControllerExplore").FadeToVolume(0, 0.5f, () =>
                {
                    PlaylistController.InstanceByName("PlaylistControllerExplore").StopPlaylist(false);
                });

                // Starting a coroutine by its string name lets StopCoroutine stop it by that name.
                // Explore music resumes after 25 seconds.
                StartCoroutine("DelayExploreMusic");
                // This coroutine runs on MusicManager, so it depends on that object staying active
                // rather than this one.
                MusicManager.Get().StartCoroutine("StingCoolDown");
				break;
            case CutsceneHandler.CutsceneType.ScaryCave:
                StartCoroutine("ScaryCaveEvents");
                break;
			case CutsceneHandler.CutsceneType.GoingToBed:
				StartCoroutine("GoingToBed");
                break;
            case CutsceneHandler.CutsceneType.VolcanoRiver:
                // The boat playlist fades to 0.35 volume over one second, and the ASpino bus is
                // muted.
                MasterAudio.FadePlaylistToVolume("PlaylistControllerBoat", 0.35f, 1.0f);
                MasterAudio.MuteBus("ASpino");
                break;
		}
	}

    public void ScaryCaveMouse()
    {
        // Plays from SoundSource2 rather than the main SoundSource.
        MasterAudio.PlaySound3DFollowTransform("ScaryCaveMouse", SoundSource2);
    }
	
	void DisableListener()
	{
		if(mMainCameraListener != null)
			mMainCameraListener.enabled = false;
		
		if(DisableAmbientSounds == true)
		{
			AmbientSoundHandler.Get().DisableAmbientSounds();
			SFXManager.Get().StorybookIntroSequence();
		}
	}
	
	public void EnableListener()
	{
		// Assumes Start or Playmusic has already found the listener.
		mMainCameraListener.enabled = true;
		
		if(DisableAmbientSounds == true)
		{
			AmbientSoundHandler.Get().EnableAmbientSounds();
		}
	}
	
	IEnumerator DelayExploreMusic()
	{
		// Waits 25 seconds of scaled game time.
		yield return new WaitForSeconds(25f);
        
        PlaylistController.InstanceByName("PlaylistControllerExplore").PlayNextSong();

        MusicManager.Get().PlayExploreMusic();                       
	}

    IEnumerator GoingToBed()
    {
        // All playlists are stopped first. The half-second wait comes before the cutscene playlist
        // is raised and the bedtime clip starts.
        MusicManager.Get().StartCoroutine("StopAllPlaylists", 0);

        yield return new WaitForSeconds(0.5f);

        PlaylistController.InstanceByName("PlaylistControllerCutscenes").FadeToVolume(1.0f, 0.0f, null);
        
        PlaylistController.InstanceByName("PlaylistControllerCutscenes").TriggerPlaylistClip("Music_BedTime");
    }
	
	IEnumerator ScaryCaveEvents()
	{
		// The cave sound plays WaitTime seconds after Playmusic starts this coroutine.
		yield return new WaitForSeconds(WaitTime);
		
        MasterAudio.PlaySound3DFollowTransform("ScaryCaveSFX", SoundSource);
	}

    IEnumerator ClubSmash()
    {
        yield return new WaitForSeconds(2f);

        MasterAudio.PlaySound3DFollowTransform("ScaryCaveClubTail", SoundSource);
    }

    IEnumerator TailSwish()
    {
        yield return new WaitForSeconds(2f);

        MasterAudio.PlaySound3DFollowTransform("ScaryCaveTailSwish", SoundSource);
    }
}
