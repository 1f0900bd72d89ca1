/// <summary>
/// Two genders; Male is zero and therefore the default value.
/// </summary>
public enum eDinoGender
{
    Male,
    Female
}
