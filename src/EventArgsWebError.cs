/*
 * Describes a web call failure. The int constructor maps codes with no named WebError value to
 * WebError.Unknown and logs an error; the enum constructor stores the value as given.
 */
using System;

public class EventArgsWebError : EventArgs
{
	public EventArgsWebError(int errorId, string errorMessage)
	{
        // Enum.IsDefined checks the int against the enum's named values.
        if (Enum.IsDefined(typeof(WebError), errorId))
        {
            ErrorId = (WebError)errorId;
        }
        else
        {
            DebugUtils.LogError("EventArgsWebError - error id {0} is not defined, need to add to the WebError enum.  Message - {1}", errorId, errorMessage);
            ErrorId = WebError.Unknown;
        }
        ErrorMessage = errorMessage;
	}
	
	public EventArgsWebError(WebError errorId, string errorMessage)
	{
        ErrorId = errorId;
        ErrorMessage = errorMessage;
	}
	
	public WebError ErrorId { get; private set; }
	
	public string ErrorMessage { get; private set; }
}
