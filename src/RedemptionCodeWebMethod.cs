using System.IO;
using System.Text;
using System.Xml.Serialization;
using UnityEngine;

/// <summary>
/// Sends a redemption code to the server; the XML reply says whether the code is valid and what it
/// unlocks.
/// </summary>
public class RedemptionCodeWebMethod : WebMethod
{
	public event CalletorClient.EventHandlerRedemptionCode Succeeded;

	public RedemptionCodeWebMethod()
	{
		mMethodName = "RedeemCode";
		UseHTTPS = true;
	}

	public void Send(string redemptionCode)
	{
		WWWForm form = CreateFormWithSharedParameters();
		form.AddField("code", redemptionCode, Encoding.UTF8);
		SendRequest(form);
	}

	protected override WebResponse DeserialiseResponse(string response)
	{
		using (StringReader reader = new StringReader(response))
		{
			return (RedemptionCodeResponse)new XmlSerializer(typeof(RedemptionCodeResponse)).Deserialize(reader);
		}
	}

	protected override void ResponseSuccess(WebResponse webResponse)
	{
		if (Succeeded != null)
		{
			Succeeded(this, new EventArgsRedemptionCode((RedemptionCodeResponse)webResponse));
		}
	}
}
