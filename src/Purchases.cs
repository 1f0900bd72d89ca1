using UnityEngine;

/// <summary>
/// Class representing the purchase status of mainland.
/// </summary>
public class Purchases
{
    /// <summary>
    /// Computed once, when the class is first used, from Unity's persistentDataPath.
    /// </summary>
    public static readonly string PATH_AND_FILE_NAME = CalletorPath.Combine(UnityEngine.Application.persistentDataPath, FileNames.PURCHASES);

    /// <summary>
    /// Defaults to true, so a newly created Purchases reports mainland as unlocked. No setter is
    /// shown.
    /// </summary>
    private bool mMainlandUnlocked = true;

    public bool MainlandUnlocked { get { return mMainlandUnlocked; } }

    /// <summary>
    /// Saves this instance.
    /// </summary>
    public void Save()
    {
        DebugUtils.LogMessage(MessageFilter.Game, "Purchases ({0}) are being saved", PATH_AND_FILE_NAME);
        Serialization.ToFile<Purchases>(this, PATH_AND_FILE_NAME);
    }
}
