using System.Linq;
using UnityEngine;
using Xunit;

public class SoundTests : EngineTest
{
	static PlaylistController Playlist(string name)
	{
		return PlaylistController.InstanceByName("PlaylistController" + name);
	}

	[Fact]
	public void MenuMusicCarriesIntoPlayAndTheMusicTriggersBringDangerBackToExploreAndASting()
	{
		Boot();
		Assert.Equal(("Music_Explore03", true), (Playlist("Explore").CurrentClipName, Playlist("Explore").IsPlaying));
		Assert.Equal(0.8f, Playlist("Explore").PlaylistVolume);

		// The intro silences it; it comes back with the next song 25 seconds after the intro began.
		DinoBehavior player = StartGame(PlayerManager.DinosaurType.Oviraptor);
		Assert.False(Playlist("Explore").IsPlaying);
		RunSeconds(16);
		Assert.Equal(("Music_Explore02", true), (Playlist("Explore").CurrentClipName, Playlist("Explore").IsPlaying));

		// Walking into the danger volume fades explore out and danger in.
		player.WarpNavMeshAgentPosition(new Vector3(0, 0, -40));
		RunSeconds(11);
		Assert.True(MusicManager.Get().DangerMusicPlaying);
		Assert.StartsWith("Music_Danger0", Playlist("Danger").CurrentClipName);
		Assert.InRange(Playlist("Danger").PlaylistVolume, 0.79f, 0.81f);
		Assert.False(Playlist("Explore").IsPlaying);

		// Its end volume stops danger and brings explore back with the next song.
		player.WarpNavMeshAgentPosition(new Vector3(0, 0, -30));
		RunSeconds(11);
		Assert.False(MusicManager.Get().DangerMusicPlaying);
		Assert.False(Playlist("Danger").IsPlaying);
		Assert.Equal(("Music_Explore03", true), (Playlist("Explore").CurrentClipName, Playlist("Explore").IsPlaying));

		// A sting silences explore, which comes back 45 seconds later; crossed again meanwhile, the volume stings no more.
		player.WarpNavMeshAgentPosition(new Vector3(30, 0, -30));
		RunSeconds(4);
		Assert.True(Playlist("Sting").IsPlaying);
		Assert.StartsWith("Music_Sting", Playlist("Sting").CurrentClipName);
		Assert.False(Playlist("Explore").IsPlaying);
		player.WarpNavMeshAgentPosition(new Vector3(30, 0, -26));
		RunFrames(2);
		player.WarpNavMeshAgentPosition(new Vector3(30, 0, -30));
		RunSeconds(46);
		Assert.Equal(("Music_Explore01", true), (Playlist("Explore").CurrentClipName, Playlist("Explore").IsPlaying));

		// Near an adult of another kind, danger music plays until the player leaves.
		Vector3 adult = GameObject.Find("AdultCerasinops").transform.position;
		player.WarpNavMeshAgentPosition(adult + new Vector3(5, 0, 0));
		RunSeconds(1);
		Assert.True(MusicManager.Get().DangerMusicPlaying);
		Assert.True(Playlist("Danger").IsPlaying);
		player.WarpNavMeshAgentPosition(adult + new Vector3(20, 0, 0));
		RunSeconds(11);
		Assert.False(MusicManager.Get().DangerMusicPlaying);
		Assert.False(Playlist("Danger").IsPlaying);
		Assert.True(Playlist("Explore").IsPlaying);
		Assert.Empty(Engine.Exceptions);

		// Back home the game's music fades out and the menu's plays.
		Click("ExplorationUI/HomeButton");
		Click("GoHomePopUp/Yes");
		RunSeconds(10);
		Assert.Equal("DinoFrontEnd", Application.loadedLevelName);
		Assert.Equal(("Music_Explore03", true), (Playlist("Explore").CurrentClipName, Playlist("Explore").IsPlaying));
	}

	// The intro silences the ambient sounds and its end fades them in; silenced while still rising, they stay silent
	// until they are brought in again.
	[Fact]
	public void TheIntrosEndFadesTheAmbientSoundsInAndSilencedMidFadeTheyStaySilent()
	{
		LoadGame(PlayerManager.DinosaurType.Cerasinops);
		RunSeconds(2);
		AmbientSound[] sounds = AmbientSound.sAmbientSoundList.ToArray();
		Assert.Equal(2, sounds.Length);
		Assert.All(sounds, sound => Assert.InRange(sound.audio.volume, 0.1f, 0.3f));
		AmbientSoundHandler.Get().DisableAmbientSounds();
		RunSeconds(1);
		Assert.All(sounds, sound => Assert.Equal(0f, sound.audio.volume));
		AmbientSoundHandler.Get().EnableAmbientSounds();
		RunSeconds(6);
		Assert.All(sounds, sound => Assert.Equal(1f, sound.audio.volume));
		Assert.Empty(Engine.Exceptions);
	}

	[Fact]
	public void SoundManagerPlaysUnitsFromItsPoolAndTakesThemBackWhenPlayed()
	{
		StartGame();
		SoundManager sounds = SoundManager.Instence;
		Assert.Equal(3, sounds.PooledSounds[0].Count);
		GameObject unit = sounds.PooledSounds[0][0];
		Transform emitter = PlayerManager.Player.transform;
		Assert.True(sounds.PlayPooledSoundUnitAndRecycle("SoundUnit", emitter, 0.5f));
		Assert.Equal(2, sounds.PooledSounds[0].Count);
		Assert.True(unit.GetComponent<AudioSource>().isPlaying);
		Assert.Equal(0.5f, unit.GetComponent<AudioSource>().volume);
		Assert.Same(emitter, unit.transform.parent);
		Assert.True(sounds.PlayPooledSoundUnitAndRecycle("SoundUnit"));
		Assert.True(sounds.PlayPooledSoundUnitAndRecycle("SoundUnit"));
		Assert.Empty(sounds.PooledSounds[0]);
		// With the pool empty a fresh unit plays; an unknown name plays nothing.
		Assert.True(sounds.PlayPooledSoundUnitAndRecycle("SoundUnit"));
		Assert.False(sounds.PlayPooledSoundUnitAndRecycle("Roar"));

		RunSeconds(1);
		Assert.Equal(3, sounds.PooledSounds[0].Count);
		Assert.False(unit.GetComponent<AudioSource>().isPlaying);
		Assert.Same(sounds.transform, unit.transform.parent);
		Assert.Empty(Engine.Exceptions);
	}
}
