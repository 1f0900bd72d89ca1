// Stand-in for the engine's audio sources, listener and clips: sources play silently for their clip's length and feed OnAudioFilterRead each frame. See README.
using System;

namespace UnityEngine
{
	public sealed class AudioClip : Object
	{
		// Settable: clips carry no samples here, so a scene or test gives them their length.
		public float length { get; set; }
	}

	public sealed class AudioListener : Behaviour
	{
		public static float volume { get; set; } = 1f;
	}

	public sealed class AudioSource : Behaviour, IFrameTick
	{
		const int kOutputSampleRate = 44100;
		bool mPlaying;

		public AudioClip clip { get; set; }
		public float volume { get; set; } = 1f;
		public float pitch { get; set; } = 1f;
		public float time { get; set; }
		public bool loop { get; set; }
		public bool mute { get; set; }

		public bool isPlaying
		{
			get { return mPlaying; }
		}

		public void Play()
		{
			mPlaying = true;
		}

		public void Stop()
		{
			mPlaying = false;
			time = 0f;
		}

		// Playback runs for the clip's length (a source without a clip stops on the next frame). Then the
		// object's scripts get a silent stereo buffer for the frame through OnAudioFilterRead, once per object.
		void IFrameTick.FrameTick(float deltaTime)
		{
			if (mPlaying)
			{
				float length = clip != null ? clip.length : 0f;
				time += deltaTime * Math.Abs(pitch);
				if (time >= length)
				{
					if (loop && length > 0f)
					{
						time %= length;
					}
					else
					{
						Stop();
					}
				}
			}
			if (GetComponent<AudioSource>() == this && Engine.Receives(gameObject, "OnAudioFilterRead"))
			{
				float[] data = new float[(int)Math.Round(kOutputSampleRate * deltaTime) * 2];
				gameObject.SendMessageArgs("OnAudioFilterRead", data, 2);
			}
		}
	}
}
