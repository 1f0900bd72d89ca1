using System;

/// <summary>
/// Carries the server's answer to a redemption code.
/// </summary>
public class EventArgsRedemptionCode : EventArgs
{
	public EventArgsRedemptionCode(RedemptionCodeResponse response)
	{
		Response = response;
	}

	public RedemptionCodeResponse Response { get; private set; }
}
