/*
 * Connects the options UI to audio. The slider value becomes the global AudioListener volume, and
 * the music toggle resumes or pauses all MasterAudio playlists. Get returns the instance set in
 * Awake.
 */
using UnityEngine;

public class SoundOptions : CalletorBehaviour
{
	private static SoundOptions sInstance;
	
	public UIToggle MusicToggle;
    public UISlider SFXSlider;

	public static SoundOptions Get()
	{
		return sInstance;
	}
	
	protected override void Awake()
	{
		base.Awake();
		
		sInstance = this;
	}
	
	void Start()
	{
		// Both widgets must be assigned in the inspector, because the UI methods read them
		// directly.
		DebugUtils.AssertMessage(MusicToggle != null, "SoundOptions Music Toggle Not SetUp");
		DebugUtils.AssertMessage(SFXSlider != null, "SoundOptions SFX Slider Not Setup");
	}
	
	public void SetVolume(float fVol)
	{
		AudioListener.volume = fVol;
	}
	
	public void SetMusicState(bool bState)
	{
		if(bState)
		{
			MasterAudio.ResumeAllPlaylists();
		}
		else
		{
			MasterAudio.PauseAllPlaylists();
		}
	}
	
	public void UISetVolume()
	{
		SetVolume(SFXSlider.value);
	}
	
	public void UIMusicState()
	{
		SetMusicState(MusicToggle.value);
	}
}
