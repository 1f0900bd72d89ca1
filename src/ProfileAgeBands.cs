/// <summary>
/// Two age bands; FourFive and Younger are aliases sharing Age4to5's zero.
/// </summary>
public enum ProfileAgeBands
{
    Age4to5,
    Age6to7,
    FourFive = Age4to5,
    Younger = Age4to5
}
