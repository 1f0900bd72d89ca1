/// <summary>
/// Three presets, implicitly numbered zero to two.
/// </summary>
public enum eControlSystem_Preset
{
    ClickAndRun,
    SmashCops,
    TapHoldAndRun
}
