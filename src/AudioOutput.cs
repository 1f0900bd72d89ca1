using UnityEngine;

public class AudioOutput : MonoBehaviour {
	static double gain = 0.5;
	static double sampling_frequency = 48000;
	static double increment;
	static double phase;
	int playSamples = 2204;
	void Start () {
	}	
	void Update () {
	}
		
	void OnAudioFilterRead (float[] data, int channels)
	{
		AudioSine(data, channels, 880);
	}
		
	/// <summary>
	/// Writes a sine wave into an interleaved buffer, one frame per step. The phase is shared
	/// static state, so calls continue the wave across buffers without a click.
	/// </summary>
	public static void AudioSine (float[] data, int channels, double frequency)  {
		// update increment in case frequency has changed
		increment = frequency * 2.0 * System.Math.PI / sampling_frequency;
		for (int i = 0; i < data.Length; i = i + channels) {
			phase = phase + increment;
			data[i] = (float)(gain * System.Math.Sin (phase));
			// if we have stereo, we copy the mono data to each channel
			if (channels == 2) {
				// Only channel 0 and channel 1 are written. With more than two channels the rest
				// keep whatever the buffer already held.
				data[i+1] = data[i];
			}
			// Wraps the phase so it does not grow without bound. Resetting to 0 instead of
			// subtracting 2π drops up to one increment; at 880 Hz and 48000 Hz that is about 0.115
			// rad.
			if (phase > 2.0 * System.Math.PI) {
				phase = 0;
			}
		}
	}
}
