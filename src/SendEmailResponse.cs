/// <summary>
/// The server's answer to an e-mail request, read from the XML reply.
/// </summary>
public class SendEmailResponse : WebResponse
{
	public SendEmailReply Reply { get; set; }
}
