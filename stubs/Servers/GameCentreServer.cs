// Stand-in for the game centre that the game's web methods post their forms to (see README): RedeemCode and SendEmail,
// on the HTTPS path (gc-recall/auth/) and the HTTP path (gc-recall/), answering in the XML that the game's reply types
// read. Each answer carries a new security token. Codes are checked against the stand-in's own list; an e-mail is kept
// in Emails, not sent. A request without a code or an address gets an error id.
using System;
using System.Collections.Generic;
using System.Linq;
using System.Net;
using System.Web;
using System.Xml.Linq;

public class GameCentreServer : StandInServer
{
	// The hosts that the game's web methods name (WebMethod.cs).
	public static readonly string[] Hosts = { "gamecenter.example", "dev.gamecenter.example" };
	public const int ErrorNoCode = 1;
	public const int ErrorNoAddress = 2;

	// Each code names the item it unlocks; a redeemed code is used.
	public readonly Dictionary<string, string> Codes = new Dictionary<string, string>
	{
		{ "MAINLAND00000001", "Mainland" },
		{ "MAINLAND00000002", "Mainland" },
		{ "MAINLAND00000003", "Mainland" },
	};
	public readonly HashSet<string> UsedCodes = new HashSet<string> { "MAINLAND00000003" };
	// The e-mails asked for: the path the request came on, the address and the template.
	public readonly List<(string path, string address, string template)> Emails = new List<(string path, string address, string template)>();

	public GameCentreServer(int port = 0) : base(port)
	{
	}

	protected override (int status, string contentType, string text) Answer(HttpListenerRequest request, string body)
	{
		string path = request.Url.AbsolutePath;
		string method = path.StartsWith("/gc-recall/auth/") ? path.Substring(16) : path.StartsWith("/gc-recall/") ? path.Substring(11) : null;
		var form = HttpUtility.ParseQueryString(body);
		XElement reply;
		if (method == "RedeemCode")
		{
			string code = (form["code"] ?? "").Trim();
			reply = new XElement("RedemptionCodeResponse");
			if (code == "")
			{
				return Xml(Error(reply, ErrorNoCode, "No code was given."));
			}
			string verdict = !Codes.TryGetValue(code, out string item) ? "CodeIsInvalid" : UsedCodes.Contains(code) ? "CodeWasAlreadyUsed" : "CodeIsValid";
			if (verdict == "CodeIsValid")
			{
				UsedCodes.Add(code);
			}
			reply.Add(new XElement("Reply", verdict), new XElement("ItemID", verdict == "CodeIsValid" ? item : ""));
		}
		else if (method == "SendEmail")
		{
			string address = (form["parentAddress"] ?? "").Trim();
			reply = new XElement("SendEmailResponse");
			if (address == "")
			{
				return Xml(Error(reply, ErrorNoAddress, "No address was given."));
			}
			Emails.Add((path, address, form["templateName"]));
			reply.Add(new XElement("Reply", address.Contains('@') ? "EmailSent" : "EmailIsInvalid"));
		}
		else
		{
			return (404, "text/plain", "No such method: " + path);
		}
		reply.Add(new XElement("ErrorId", 0), new XElement("SecurityToken", Guid.NewGuid().ToString("N")));
		return Xml(reply);
	}

	static XElement Error(XElement reply, int id, string message)
	{
		reply.Add(new XElement("ErrorId", id), new XElement("ErrorMessage", message));
		return reply;
	}

	static (int, string, string) Xml(XElement reply)
	{
		return (200, "text/xml; charset=utf-8", reply.ToString());
	}
}
