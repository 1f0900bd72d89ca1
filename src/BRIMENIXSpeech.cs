/// <summary>
/// Empty behaviour with nothing beyond what CalletorBehaviour provides.
/// </summary>
public class BRIMENIXSpeech : CalletorBehaviour
{
}
