/// <summary>
/// Footstep surface kinds; NUM follows the last surface, so it equals five, their count.
/// </summary>
public enum FootstepType
{
	DIRT,
	FOLIAGE,
	METAL,
	ROCK,
	WETMUD,
	NUM
}
