/// <summary>
/// Game-wide settings held by GameManager; the parent-facing settings are AdultSettings.
/// </summary>
public class Settings
{
}
