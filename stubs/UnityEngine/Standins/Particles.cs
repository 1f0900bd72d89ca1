// Stand-in for the engine's particle systems and legacy particle emitters: they keep their flags and emit nothing. See README.
namespace UnityEngine
{
	public sealed class ParticleSystem : Component
	{
		public float duration { get; set; } = 5f;
		public Color startColor { get; set; } = Color.white;
		public bool isPlaying { get; private set; }

		public void Play()
		{
			isPlaying = true;
		}

		public void Stop()
		{
			isPlaying = false;
		}
	}

	public sealed class ParticleEmitter : Component
	{
		public bool emit { get; set; } = true;
	}
}
