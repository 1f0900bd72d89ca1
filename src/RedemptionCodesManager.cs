using UnityEngine;

public class RedemptionCodesManager : CalletorBehaviour
{
	public const string CODE_IS_INVALID = "CodeIsInvalid";
	public const string CODE_USED_BY_ANOTHER_USER = "CodeUsedByAnotherUser";
	public const string CODE_IS_VALID = "CodeIsValid";
	public const string CODE_REACTIVATED = "CodeReactivated";
	private const int CODE_LENGTH = 16;					// The length of the codes.

	public static RedemptionCodesManager mInstance;		// Singleton instance

    /// <summary>
    /// Get static instance of this class.
    /// </summary>
    public static RedemptionCodesManager Get
    {
		get { return mInstance; }
    }

    /// <summary>
    /// Called when the game object that this script is attached to is first created. Insures that we have a singleton going here.
    /// </summary>
    protected override void Awake()
    {
		base.Awake();

		mInstance = this;
	}

	/// <summary>
	/// Sends a redemption code to the server for verification. Is a complex process
	/// because this operation can fail in many ways, so it returns more information like:
	/// did it succeed? if not why? etc
	/// </summary>
	/// <param name="redemptionCode">Redemption code.</param>
	public RedemptionCodeAttemptResult AttemptToRedeemCode( string redemptionCode )
	{
		// Connection is checked first, so an offline attempt reports a connection error even when
		// the code is also invalid.
		if( InternetMonitor.Get.InternetStatus != eInternetStatus.INTERNET_UP )
		{
			return RedemptionCodeAttemptResult.InternetConnectionError;
		}
		else if( !IsValid( redemptionCode ) )
		{
			return RedemptionCodeAttemptResult.CodeIsInvalid;
		}

		// If we made it here, we are good to go to send this code to the server.
		CalletorClient.Get.SendRedemptionCode( redemptionCode );

		// CodeSent only means the request went out; no server verdict is awaited here.
		return RedemptionCodeAttemptResult.CodeSent;
	}

	/// <summary>
	/// Validate whether or not this character string is a valid redeem code string.
	/// </summary>
	/// <returns><c>true</c>, if the code is valid, <c>false</c> otherwise.</returns>
	/// <param name="code">Code.</param>
	private bool IsValid( string code )
	{
		// Null or empty is rejected here so the Length check never runs on null.
		if(string.IsNullOrEmpty(code)) 
			return false;

		// Only length is checked; any sixteen characters pass and are left to the server.
		return ( code.Length == CODE_LENGTH );
	}
}
