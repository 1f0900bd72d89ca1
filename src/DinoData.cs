/*
 * Serializable record of one dinosaur's type, name, gender and hatch state.
 */
using System;

[Serializable]
public class DinoData
{
    public PlayerManager.DinosaurType mDinoType;
    public string mDinoName;
    public eDinoGender mDinoGender;
    public bool mHatched;
    public bool mIsNewlyHatched;
}
