// Stand-in for Master Audio's PlaylistController: found by its GameObject's name; keeps the volume, current clip and play state, plays nothing. See README.
using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// Play calls step or set the song index and record the clip name, playing and paused flags;
/// FadeToVolume passes PlaylistVolume to MasterAudio.StartFade, and StopPlaylist ignores its
/// argument.
/// </summary>
public class PlaylistController : MonoBehaviour
{
	// The clip names of the playlist, in order (set by whoever builds the scene).
	public List<string> Songs = new List<string>();

	int mSongIndex = -1;

	public float PlaylistVolume { get; set; } = 1f;

	public string CurrentClipName { get; private set; }

	public bool IsPlaying { get; private set; }

	public bool IsPaused { get; internal set; }

	public AudioSource ActiveAudioSource
	{
		get
		{
			AudioSource source = GetComponent<AudioSource>();
			return source != null ? source : gameObject.AddComponent<AudioSource>();
		}
	}

	public static PlaylistController InstanceByName(string playlistControllerName)
	{
		foreach (PlaylistController controller in FindObjectsOfType<PlaylistController>())
		{
			if (controller.gameObject.name == playlistControllerName)
			{
				return controller;
			}
		}
		Debug.Log("PlaylistController: no playlist controller named " + playlistControllerName);
		return null;
	}

	public void FadeToVolume(float targetVolume, float fadeTime = 0f, System.Action callback = null)
	{
		MasterAudio.StartFade(this, PlaylistVolume, targetVolume, fadeTime, v => PlaylistVolume = v, callback);
	}

	public void PlayNextSong()
	{
		if (Songs.Count > 0)
		{
			mSongIndex = (mSongIndex + 1) % Songs.Count;
			Play(Songs[mSongIndex]);
		}
	}

	public void PlayRandomSong()
	{
		if (Songs.Count > 0)
		{
			mSongIndex = Random.Range(0, Songs.Count);
			Play(Songs[mSongIndex]);
		}
	}

	public void TriggerPlaylistClip(string clipName)
	{
		if (Songs.Contains(clipName))
		{
			mSongIndex = Songs.IndexOf(clipName);
		}
		Play(clipName);
	}

	public void StopPlaylist(bool onlyFadingClip)
	{
		IsPlaying = false;
		CurrentClipName = null;
	}

	void Play(string clipName)
	{
		CurrentClipName = clipName;
		IsPlaying = true;
		IsPaused = false;
	}
}
