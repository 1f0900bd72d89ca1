/// <summary>
/// Email-send replies; zero, the default value, means EmailIsInvalid.
/// </summary>
public enum SendEmailReply
{
    EmailIsInvalid      = 0,
    EmailSent           = 1,
    UnknownResponse     = 2
}
