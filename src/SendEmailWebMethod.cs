using System.IO;
using System.Text;
using System.Xml.Serialization;
using UnityEngine;

/// <summary>
/// Asks the server to send a templated e-mail to the parent's address. It starts on HTTPS;
/// CalletorClient can turn that off for a retry.
/// </summary>
public class SendEmailWebMethod : WebMethod
{
	public event CalletorClient.EventHandlerSendEmail Succeeded;

	public SendEmailWebMethod()
	{
		mMethodName = "SendEmail";
		UseHTTPS = true;
	}

	public void Send(EmailProperties emailProperties)
	{
		WWWForm form = CreateFormWithSharedParameters();
		form.AddField("templateName", emailProperties.TemplateName, Encoding.UTF8);
		form.AddField("parentAddress", emailProperties.ParentAddress, Encoding.UTF8);
		SendRequest(form);
	}

	protected override WebResponse DeserialiseResponse(string response)
	{
		using (StringReader reader = new StringReader(response))
		{
			return (SendEmailResponse)new XmlSerializer(typeof(SendEmailResponse)).Deserialize(reader);
		}
	}

	protected override void ResponseSuccess(WebResponse webResponse)
	{
		if (Succeeded != null)
		{
			Succeeded(this, new EventArgsSendEmail((SendEmailResponse)webResponse));
		}
	}
}
