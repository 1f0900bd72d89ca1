/// <summary>
/// Replies to a code check, pinned at zero through three.
/// </summary>
public enum RedemptionCodeReply
{
    CodeIsInvalid           = 0,
    CodeIsValid             = 1,
    CodeWasAlreadyUsed      = 2,
    UnknownResponse         = 3
}
