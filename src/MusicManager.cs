/*
 * Switches the background music between named MasterAudio playlist controllers (explore, danger,
 * sting, race, boat, cave and the race results) and records in public flags which modes are on,
 * and those flags gate later switches. Starting a track mostly snaps its controller to zero
 * volume, starts a song and fades it up; stopping fades to zero and stops the playlist in the
 * fade's completion callback. Stings are rate-limited by mCoolDown, which StingCoolDown clears for
 * CoolDownSeconds, and each sting starts Queue, which brings explore music back after 45 seconds
 * unless StopSting or StopAllPlaylists cancels it first.
 */
using UnityEngine;
using System.Collections;

public class MusicManager : MonoBehaviour
{
    /// <summary>
    /// The Play methods set these flags, and the Stop methods and AllMusicPlayingFalse clear them.
    /// Boat and race block the adult danger track, and race blocks cave music from starting or
    /// stopping.
    /// </summary>
    public bool DangerMusicPlaying;
    public bool BoatMusicPlaying;
    public bool RaceMusicPlaying;
    public bool CaveMusicPlaying;

    public float CoolDownSeconds;
	/// <summary>
	/// StopCaveMusic, StopDangerMusic and StopAllPlaylists each take a parameter of the same name,
	/// which hides this field inside them.
	/// </summary>
	public float FadeOutTime;

    /// <summary>
    /// True means a sting may play. Start sets it, and StingCoolDown holds it false while the
    /// cool-down runs.
    /// </summary>
    private bool mCoolDown;

    public void PlayDangerMusic()
    {
        StopExploreMusic();
        StopSting();
        // Snapping to zero first makes the 10 second fade to 0.8 start from silence, even if the
        // controller was left at a higher volume.
        PlaylistController.InstanceByName("PlaylistControllerDanger").FadeToVolume(0f, 0f);
        PlaylistController.InstanceByName("PlaylistControllerDanger").PlayRandomSong();
        PlaylistController.InstanceByName("PlaylistControllerDanger").FadeToVolume(0.8f, 10f);
        DangerMusicPlaying = true;
    }

    public void PlayExploreMusic()
    {
        PlaylistController.InstanceByName("PlaylistControllerExplore").FadeToVolume(0f, 0f);
        PlaylistController.InstanceByName("PlaylistControllerExplore").PlayNextSong();
        PlaylistController.InstanceByName("PlaylistControllerExplore").FadeToVolume(0.8f, 10f);
    }

    public void PlaySting()
    {
        if (mCoolDown)
        {
            StopExploreMusic();
            StopDangerMusic(1f);
            PlaylistController.InstanceByName("PlaylistControllerSting").FadeToVolume(1f, 0f);
            PlaylistController.InstanceByName("PlaylistControllerSting").PlayRandomSong();
            // Both coroutines are started by name so that StopCoroutine with the same string can
            // cancel Queue later.
            StartCoroutine("StingCoolDown");
            StartCoroutine("Queue");
        }
    }

    public void PlaySlideSting()
    {
        if (mCoolDown)
        {
            StopExploreMusic();
            StopCaveMusic(1f);
            PlaylistController.InstanceByName("PlaylistControllerSting").FadeToVolume(1f, 0f);
            PlaylistController.InstanceByName("PlaylistControllerSting").TriggerPlaylistClip("Music_Sting5");
            StartCoroutine("StingCoolDown");
            StartCoroutine("Queue");
        }
    }

    public void PlayRaceMusic()
    {
        StopExploreMusic();
        StopSting();
        StopDangerMusic(1f);
        PlaylistController.InstanceByName("PlaylistControllerRace").FadeToVolume(0f, 0f);
        PlaylistController.InstanceByName("PlaylistControllerRace").PlayNextSong();
        // Race music fades in over 2 seconds rather than the 10 used for danger and explore.
        PlaylistController.InstanceByName("PlaylistControllerRace").FadeToVolume(0.8f, 2f);
        RaceMusicPlaying = true;
    }

    public void PlayRaceWinMusic()
    {
        StopRaceMusic();
        PlaylistController.InstanceByName("PlaylistControllerRaceWin").FadeToVolume(1f, 0f);
        PlaylistController.InstanceByName("PlaylistControllerRaceWin").TriggerPlaylistClip("Music_Race_Win");
    }

    public void PlayRaceLoseMusic()
    {
        StopRaceMusic();
        PlaylistController.InstanceByName("PlaylistControllerRaceLose").FadeToVolume(1f, 0f);
        PlaylistController.InstanceByName("PlaylistControllerRaceLose").TriggerPlaylistClip("Music_Race_Lose");
    }

    public void PlayBoatMusic()
    {
        if (BoatMusicPlaying == false)
        {
            StopExploreMusic();
            StopDangerMusic(3f);
            StopSting();
            PlaylistController.InstanceByName("PlaylistControllerBoat").FadeToVolume(0f, 0f);
            PlaylistController.InstanceByName("PlaylistControllerBoat").PlayNextSong();
            PlaylistController.InstanceByName("PlaylistControllerBoat").FadeToVolume(0.8f, 3f);
            BoatMusicPlaying = true;
        }
    }

    public void FadeDownBoatMusic()
    {
        if (BoatMusicPlaying)
        {
            // Only the volume moves here. The playlist keeps running and the flag stays set, so
            // FadeUpBoatMusic can bring it back to 0.8 over 8 seconds.
            MasterAudio.FadePlaylistToVolume("PlaylistControllerBoat", 0f, 1f);
        }
    }

    public void FadeUpBoatMusic()
    {
        if (BoatMusicPlaying)
        {
            MasterAudio.FadePlaylistToVolume("PlaylistControllerBoat", 0.8f, 8f);
        }
    }

	public void PlayCaveMusic()
    {
        if (CaveMusicPlaying == false && RaceMusicPlaying == false) {
            StopExploreMusic();
            StopDangerMusic(3f);
            StopSting();
            // Unlike the other tracks, cave music is not snapped to zero before the song starts.
            PlaylistController.InstanceByName("PlaylistControllerCave").PlayNextSong();
            PlaylistController.InstanceByName("PlaylistControllerCave").FadeToVolume(1f, 6f);
            CaveMusicPlaying = true;
        }
	}

	public void StopCaveMusic(float FadeOutTime)
	{
        // During a race this call does nothing. Otherwise the flag is cleared at once and the
        // playlist is stopped when the fade ends.
        if (CaveMusicPlaying == true && RaceMusicPlaying == false) {
            CaveMusicPlaying = false;
            PlaylistController.InstanceByName("PlaylistControllerCave").FadeToVolume(0f, FadeOutTime, () => {PlaylistController.InstanceByName("PlaylistControllerCave").StopPlaylist(false);});
        }
	}
	
	private IEnumerator Queue()
	{
		yield return new WaitForSeconds(45);
		PlayExploreMusic();
	}

	private IEnumerator StingCoolDown()
	{
		mCoolDown = false;
		yield return new WaitForSeconds(CoolDownSeconds);
		mCoolDown = true;
	}
	
	/// <summary>
	/// A caller must run this through StartCoroutine. It starts a 0.5 second fade-out of every
	/// playlist and waits 1 second, so that stop has finished and the flags are reset. It then
	/// fades the explore controller to 0.8 over 1 second.
	/// </summary>
	public IEnumerator ReturnToMenu()
	{
		AmbientSoundHandler.Get().DisableAmbientSounds();
		StartCoroutine("StopAllPlaylists", 0.5f);
		yield return new WaitForSeconds(1f);
		PlaylistController.InstanceByName("PlaylistControllerExplore").FadeToVolume(0.8f, 1f);
	}

    private static MusicManager sMusicManager = null;

    public static MusicManager Get()
    {
        return sMusicManager;
    }

    private void Awake()
    {
        // Each Awake overwrites the static slot, so Get returns the most recently awakened
        // MusicManager.
        sMusicManager = this;
    }

    private void Start()
    {
		mCoolDown = true;

		AllMusicPlayingFalse();
	}

    public void AllMusicPlayingFalse()
	{
		DangerMusicPlaying = false;
		BoatMusicPlaying = false;
		RaceMusicPlaying = false;
		CaveMusicPlaying = false;
	}
	
	public void PlayMenuMusic()
	{
		PlaylistController.InstanceByName("PlaylistControllerExplore").FadeToVolume(0.8f, 0f);
		PlaylistController.InstanceByName("PlaylistControllerExplore").TriggerPlaylistClip("Music_Explore03");
	}
	
	public void StopDangerMusic(float FadeOutTime)
	{		
		DangerMusicPlaying = false;
        PlaylistController.InstanceByName("PlaylistControllerDanger").FadeToVolume(0f, FadeOutTime, () =>
        {
		    PlaylistController.InstanceByName("PlaylistControllerDanger").StopPlaylist(false);
        });
	}

	public void PlayAdultDangerMusic()
	{
		// While boat or race music is on, nothing happens. Otherwise the danger track starts
		// without a zero snap and fades to 0.75 over 10 seconds.
		if(!BoatMusicPlaying && !RaceMusicPlaying)
		{
			StopExploreMusic();
			StopSting();
			PlaylistController.InstanceByName("PlaylistControllerDanger").PlayRandomSong();
			PlaylistController.InstanceByName("PlaylistControllerDanger").FadeToVolume(0.75f, 10f);
			DangerMusicPlaying = true;
		}
		else
		{}
	}
	
	public void StopAdultDangerMusic()
	{
		if(DangerMusicPlaying && !BoatMusicPlaying && !RaceMusicPlaying)
		{
			DangerMusicPlaying = false;
            // Explore music starts before the 10 second danger fade-out, so the two overlap as a
            // crossfade.
            PlayExploreMusic();
			PlaylistController.InstanceByName("PlaylistControllerDanger").FadeToVolume(0f, 10f, () => {
				PlaylistController.InstanceByName("PlaylistControllerDanger").StopPlaylist(false);});  
		}
	}

    public void StopExploreMusic()
    {
        PlaylistController.InstanceByName("PlaylistControllerExplore").FadeToVolume(0f, 3f, () =>
        {
            PlaylistController.InstanceByName("PlaylistControllerExplore").StopPlaylist(false);
        });
    }
    
    public void StopSting()
	{
		// Cancelling Queue keeps a pending return to explore music from firing after the sting is
		// cut short; StingCoolDown is left running.
		StopCoroutine("Queue");
        PlaylistController.InstanceByName("PlaylistControllerSting").FadeToVolume(0f, 1f, () => {
            PlaylistController.InstanceByName("PlaylistControllerSting").StopPlaylist(false);
        });
	}

	public void StopRaceMusic()
	{
		RaceMusicPlaying = false;
        PlaylistController.InstanceByName("PlaylistControllerRace").FadeToVolume(0f, 0.75f, () =>
        {
			PlaylistController.InstanceByName("PlaylistControllerRace").StopPlaylist(false);
        });
    }

	public void StopBoatMusic()
	{
		if(BoatMusicPlaying)
		{	
			BoatMusicPlaying = false;
            PlayExploreMusic();
            PlaylistController.InstanceByName("PlaylistControllerBoat").FadeToVolume(0f, 3f, () =>
            {
			    PlaylistController.InstanceByName("PlaylistControllerBoat").StopPlaylist(false);
            });
        }
		else
		{}
	}

    public void CaveExitTrigger()
    {
		// Only explore music is started; the cave playlist keeps playing and CaveMusicPlaying
		// stays true.
		if(CaveMusicPlaying && !RaceMusicPlaying)
		{
            PlayExploreMusic();
        }
	}

    public IEnumerator StopAllPlaylists(float FadeOutTime)
	{
        StopCoroutine("Queue");
        MasterAudio.FadeAllPlaylistsToVolume(0f, FadeOutTime);
        // The hard stop waits for the fade to finish. Then every flag is reset and any
        // ExitBoneyard coroutine on the boneyard trigger is cancelled.
        yield return new WaitForSeconds(FadeOutTime);
        MasterAudio.StopAllPlaylists();
        AllMusicPlayingFalse();
        if (BoneyardMusicTrigger.Get() != null)
        {
            BoneyardMusicTrigger.Get().StopCoroutine("ExitBoneyard");
        }
    }

    public void FadeMusic(float nextMasterAudioVolume, float lerpSpeed)
    {
        float current = MasterAudio.PlaylistMasterVolume;
        // Mathf.Lerp clamps lerpSpeed to 0..1 and each call moves one step toward the target. For
        // example, from 1 toward 0 at 0.1, repeated calls give 0.9, 0.81, then 0.729, closing in
        // on the target rather than arriving after a fixed time.
        MasterAudio.PlaylistMasterVolume = Mathf.Lerp(current, nextMasterAudioVolume, lerpSpeed);
    }
}
