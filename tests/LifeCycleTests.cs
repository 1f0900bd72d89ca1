/*
 * Checks that AmbientSound adds itself to sAmbientSoundList when added, zeroes its AudioSource's
 * volume on the first frame, and after FadeIn climbs back to the 0.5 set here within three seconds
 * and then holds there.
 */
using UnityEngine;
using Xunit;

public class LifeCycleTests : EngineTest
{
	[Fact]
	public void AmbientSoundFadesInThroughAwakeStartUpdateAndItsCoroutine()
	{
		GameObject go = new GameObject("Ambience");
		go.AddComponent<AudioSource>().volume = 0.5f;
		AmbientSound sound = go.AddComponent<AmbientSound>();
		Assert.Contains(sound, AmbientSound.sAmbientSoundList);

		Engine.RunFrame();
		Assert.Equal(0.0f, sound.audio.volume);

		sound.FadeIn();
		RunSeconds(1.0f);
		Assert.InRange(sound.audio.volume, 0.15f, 0.25f);

		RunSeconds(2.0f);
		Assert.Equal(0.5f, sound.audio.volume);
		float settled = sound.audio.volume;
		RunSeconds(1.0f);
		Assert.Equal(settled, sound.audio.volume);
	}
}
