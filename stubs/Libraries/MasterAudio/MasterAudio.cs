// Stand-in for Master Audio's MasterAudio: plays nothing; keeps the group, bus and playlist state the game sets and runs fades on engine frames. See README.
using System;
using System.Collections.Generic;
using UnityEngine;

public class MasterAudio : MonoBehaviour
{
	class SoundGroup
	{
		public float Volume = 1f;
		public bool Muted;
		public SoundGroupVariation Variation = new SoundGroupVariation();
	}

	class Fade
	{
		public object Key;
		public float From;
		public float To;
		public float Time;
		public float Elapsed;
		public Action<float> Set;
		public Action Done;
	}

	static MasterAudio sHost;

	Dictionary<string, SoundGroup> mGroups = new Dictionary<string, SoundGroup>();
	HashSet<string> mMutedBuses = new HashSet<string>();
	HashSet<string> mSoloedBuses = new HashSet<string>();
	List<Fade> mFades = new List<Fade>();
	float mPlaylistMasterVolume = 1f;

	// The hidden host object holding the state; made on demand, so an engine reset starts afresh.
	static MasterAudio Get
	{
		get
		{
			if (sHost == null)
			{
				GameObject host = new GameObject("MasterAudio");
				DontDestroyOnLoad(host);
				sHost = host.AddComponent<MasterAudio>();
			}
			return sHost;
		}
	}

	static SoundGroup Group(string sType)
	{
		SoundGroup group;
		if (!Get.mGroups.TryGetValue(sType, out group))
		{
			group = new SoundGroup();
			Get.mGroups[sType] = group;
		}
		return group;
	}

	public static float PlaylistMasterVolume
	{
		get { return Get.mPlaylistMasterVolume; }
		set { Get.mPlaylistMasterVolume = value; }
	}

	/// <summary>
	/// Pitch, delay, variation name, chaining and single-subscribed play are ignored here, and each
	/// call takes the group's one variation, made on first use; Master Audio applies those
	/// arguments and picks among a group's configured variations.
	/// </summary>
	public static PlaySoundResult PlaySound(string sType, float volumePercentage = 1f, float? pitch = null, float delaySoundTime = 0f, string variationName = null, bool isChaining = false, bool isSingleSubscribedPlay = false)
	{
		SoundGroupVariation variation = Group(sType).Variation;
		CancelFade(variation);
		variation.Volume = volumePercentage;
		variation.IsPlaying = true;
		return new PlaySoundResult { ActingVariation = variation };
	}

	/// <summary>
	/// The source transform is ignored here, as are the transform and position in the two calls
	/// below; Master Audio places the sound at that transform or position.
	/// </summary>
	public static PlaySoundResult PlaySound3DFollowTransform(string sType, Transform sourceTrans, float volumePercentage = 1f, float? pitch = null, float delaySoundTime = 0f, string variationName = null, bool isChaining = false, bool isSingleSubscribedPlay = false)
	{
		return PlaySound(sType, volumePercentage, pitch, delaySoundTime, variationName, isChaining, isSingleSubscribedPlay);
	}

	public static PlaySoundResult PlaySound3DAtTransform(string sType, Transform sourceTrans)
	{
		return PlaySound(sType);
	}

	public static PlaySoundResult PlaySound3DAtVector3(string sType, Vector3 sourcePosition)
	{
		return PlaySound(sType);
	}

	/// <summary>
	/// Always true in this stub, though nothing plays; Master Audio returns whether the sound was
	/// played.
	/// </summary>
	public static bool PlaySound3DAndForget(string sType, Transform sourceTrans)
	{
		PlaySound(sType);
		return true;
	}

	public static void StopAllOfSound(string sType)
	{
		SoundGroupVariation variation = Group(sType).Variation;
		CancelFade(variation);
		variation.IsPlaying = false;
	}

	public static void FadeOutAllOfSound(string sType, float fadeTime)
	{
		SoundGroupVariation variation = Group(sType).Variation;
		if (variation.IsPlaying)
		{
			StartFade(variation, variation.Volume, 0f, fadeTime, v => variation.Volume = v, () => variation.IsPlaying = false);
		}
	}

	public static void SetGroupVolume(string sType, float volumeLevel)
	{
		CancelFade(Group(sType));
		Group(sType).Volume = volumeLevel;
	}

	public static void FadeSoundGroupToVolume(string sType, float newVolume, float fadeTime = 0f)
	{
		SoundGroup group = Group(sType);
		StartFade(group, group.Volume, newVolume, fadeTime, v => group.Volume = v, null);
	}

	public static void MuteGroup(string sType)
	{
		Group(sType).Muted = true;
	}

	public static void UnmuteGroup(string sType)
	{
		Group(sType).Muted = false;
	}

	public static void MuteBus(string busName)
	{
		Get.mMutedBuses.Add(busName);
	}

	public static void UnmuteBus(string busName)
	{
		Get.mMutedBuses.Remove(busName);
	}

	public static void SoloBus(string busName)
	{
		Get.mSoloedBuses.Add(busName);
	}

	public static void UnsoloBus(string busName)
	{
		Get.mSoloedBuses.Remove(busName);
	}

	public static void FadePlaylistToVolume(string playlistControllerName, float targetVolume, float fadeTime)
	{
		PlaylistController controller = PlaylistController.InstanceByName(playlistControllerName);
		if (controller != null)
		{
			controller.FadeToVolume(targetVolume, fadeTime);
		}
	}

	public static void FadeAllPlaylistsToVolume(float targetVolume, float fadeTime)
	{
		foreach (PlaylistController controller in FindObjectsOfType<PlaylistController>())
		{
			controller.FadeToVolume(targetVolume, fadeTime);
		}
	}

	public static void PauseAllPlaylists()
	{
		foreach (PlaylistController controller in FindObjectsOfType<PlaylistController>())
		{
			controller.IsPaused = true;
		}
	}

	public static void ResumeAllPlaylists()
	{
		foreach (PlaylistController controller in FindObjectsOfType<PlaylistController>())
		{
			controller.IsPaused = false;
		}
	}

	public static void StopAllPlaylists()
	{
		foreach (PlaylistController controller in FindObjectsOfType<PlaylistController>())
		{
			controller.StopPlaylist(false);
		}
	}

	// Starts a fade of one value, replacing any running fade of the same key; a fade of no time ends at once.
	internal static void StartFade(object key, float from, float to, float time, Action<float> set, Action done)
	{
		CancelFade(key);
		if (time <= 0f)
		{
			set(to);
			done?.Invoke();
			return;
		}
		Get.mFades.Add(new Fade { Key = key, From = from, To = to, Time = time, Set = set, Done = done });
	}

	static void CancelFade(object key)
	{
		Get.mFades.RemoveAll(f => f.Key == key);
	}

	void Update()
	{
		foreach (Fade fade in mFades.ToArray())
		{
			if (!mFades.Contains(fade))
			{
				continue;
			}
			// A fade of a destroyed controller ends without its callback.
			if (fade.Key is UnityEngine.Object owner && owner == null)
			{
				mFades.Remove(fade);
				continue;
			}
			fade.Elapsed += Time.deltaTime;
			float p = Math.Min(1f, fade.Elapsed / fade.Time);
			fade.Set(fade.From + (fade.To - fade.From) * p);
			if (p >= 1f)
			{
				mFades.Remove(fade);
				fade.Done?.Invoke();
			}
		}
	}
}

// Stand-in for Master Audio's PlaySoundResult: the variation that took the play.
public class PlaySoundResult
{
	public SoundGroupVariation ActingVariation;
}
