/// <summary>
/// Parts of a hatch cutscene, with eNone at zero as the default.
/// </summary>
public enum HatchCutsceneElement
{
	eNone,
	eEggProp,
	eAnimatedEgg,
	eCamera,
	eCharacter,
	eSoundHandler,
	eSpawnPoint
}
