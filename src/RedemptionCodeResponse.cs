/// <summary>
/// The server's answer to a redemption code, read from the XML reply; ItemID names what a valid
/// code unlocks.
/// </summary>
public class RedemptionCodeResponse : WebResponse
{
	public RedemptionCodeReply Reply { get; set; }
	public string ItemID { get; set; }
}
