// Stand-in for Master Audio's SoundGroupVariation: the voice of a sound group; keeps its volume and whether it plays, plays nothing. See README.
public class SoundGroupVariation
{
	public float Volume { get; internal set; } = 1f;

	public bool IsPlaying { get; internal set; }

	public void FadeToVolume(float newVolume, float fadeTime)
	{
		MasterAudio.StartFade(this, Volume, newVolume, fadeTime, v => Volume = v, null);
	}
}
