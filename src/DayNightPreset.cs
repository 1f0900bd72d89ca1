/// <summary>
/// Day/night transitions; Start and Go_To_Cave are aliases equal to To_Day and To_Cave.
/// </summary>
public enum DayNightPreset
{
	To_Day,
	To_Night,
	To_Cave,
	To_SleepCutscene,
	Start = To_Day,
	Go_To_Cave = To_Cave
}
