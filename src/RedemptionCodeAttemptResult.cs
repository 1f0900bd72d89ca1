/// <summary>
/// Outcomes of submitting a redemption code, pinned at zero through two.
/// </summary>
public enum RedemptionCodeAttemptResult
{
    CodeIsInvalid = 0,
    InternetConnectionError = 1,
	CodeSent = 2
}
