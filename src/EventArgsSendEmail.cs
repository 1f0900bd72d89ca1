using System;

/// <summary>
/// Carries the server's answer to an e-mail request.
/// </summary>
public class EventArgsSendEmail : EventArgs
{
	public EventArgsSendEmail(SendEmailResponse response)
	{
		Response = response;
	}

	public SendEmailResponse Response { get; private set; }
}
