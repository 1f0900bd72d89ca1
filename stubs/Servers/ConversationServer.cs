// Stand-in for the conversation service that BRIMENIXClient calls (see README): anonymous and normal player tokens,
// authentication, the conversation query, the conversion of an anonymous player and game events, in the JSON that the
// client reads. Calls carry Basic credentials (developer token and player token, or user name and password). A query is
// answered from the stand-in's own few facts, picked by the words of the question it receives.
using System;
using System.Collections.Generic;
using System.Linq;
using System.Net;
using System.Text;
using System.Text.Json;
using System.Text.Json.Nodes;

public class ConversationServer : StandInServer
{
	// The hosts that BRIMENIXClient names (BRIMENIXClient.cs).
	public static readonly string[] Hosts = { "prod.conversation.example", "staging.conversation.example", "dev.conversation.example" };
	static readonly (string word, string fact)[] sFacts =
	{
		("eat", "Some dinosaurs ate plants, and some ate meat."),
		("big", "The biggest dinosaurs were longer than three buses."),
		("egg", "Baby dinosaurs hatched from eggs."),
		("fly", "Dinosaurs could not fly, but pterosaurs flew above them."),
	};

	// Each player token handed out, and whether it is still anonymous.
	public readonly Dictionary<string, bool> Players = new Dictionary<string, bool>();
	// The questions received, with the level of difficulty they asked for.
	public readonly List<(string text, string difficulty)> Queries = new List<(string text, string difficulty)>();
	readonly Dictionary<string, (string password, string token)> mUsers = new Dictionary<string, (string password, string token)>();
	readonly List<JsonObject> mEvents = new List<JsonObject>();

	public ConversationServer(int port = 0) : base(port)
	{
	}

	protected override (int status, string contentType, string text) Answer(HttpListenerRequest request, string body)
	{
		string path = request.Url.AbsolutePath;
		string[] credentials = Credentials(request);
		if (credentials == null)
		{
			return (401, "text/plain", "No credentials.");
		}
		bool player = Players.ContainsKey(credentials[1]);
		JsonObject json = request.ContentType == "application/json" ? JsonNode.Parse(body).AsObject() : null;
		var query = request.QueryString;
		if (path == "/conversation-service/kid/anonymous")
		{
			string token = Guid.NewGuid().ToString("N");
			Players[token] = true;
			return Json(new JsonObject { ["CalletorID"] = token, ["anonymous"] = true });
		}
		if (path == "/conversation-service/kid" && mUsers.TryGetValue(credentials[0], out var user) && user.password == credentials[1])
		{
			return Json(new JsonObject { ["Calletor-ID"] = user.token, ["anonymous"] = false });
		}
		if (path == "/" && player)
		{
			return Json(new JsonObject());
		}
		if (path == "/conversation-service/v2/brimenix" && player && json != null)
		{
			return Json(Reply((string)json["text"], (string)json["event"]?["data"]?["levelOfDifficulty"]));
		}
		if (path == "/conversation-service/converter" && player && json?["username"] != null && json["password"] != null)
		{
			mUsers[(string)json["username"]] = ((string)json["password"], credentials[1]);
			Players[credentials[1]] = false;
			return Json(new JsonObject());
		}
		if (path == "/conversation-service/events" && player && json != null)
		{
			json["id"] = mEvents.Count.ToString();
			json["user"] = credentials[1];
			json["time"] = DateTime.UtcNow;
			mEvents.Add(json);
			return Json(new JsonObject { ["id"] = (string)json["id"] });
		}
		if (path.StartsWith("/conversation-service/events/") && int.TryParse(path.Substring(29), out int id) && id < mEvents.Count)
		{
			return Json(mEvents[id].DeepClone());
		}
		if (path == "/conversation-service/events" && request.HttpMethod == "GET")
		{
			DateTime from = DateTime.TryParse(query["f"], out from) ? from.ToUniversalTime() : DateTime.MinValue;
			DateTime to = DateTime.TryParse(query["t"], out to) ? to.ToUniversalTime() : DateTime.MaxValue;
			IEnumerable<JsonNode> found = mEvents.Where(e => (string)e["app"] == query["a"] && (query["u"] == null || (string)e["user"] == query["u"]))
				.Where(e => (DateTime)e["time"] >= from && (DateTime)e["time"] <= to).Select(e => e.DeepClone())
				.Skip(int.TryParse(query["s"], out int skip) ? skip : 0).Take(int.TryParse(query["l"], out int limit) ? limit : int.MaxValue);
			return Json(new JsonObject { ["events"] = new JsonArray(found.ToArray()) });
		}
		return (player ? 404 : 401, "text/plain", "Not found or not allowed: " + path);
	}

	// One section answering the question, with the facts whose words it holds, or a plain "do not know".
	JsonObject Reply(string question, string difficulty)
	{
		Queries.Add((question, difficulty));
		string[] words = question.ToLowerInvariant().Split(new[] { ' ', '?', '!', '.', ',' }, StringSplitOptions.RemoveEmptyEntries);
		List<string> answers = sFacts.Where(f => words.Any(w => w.StartsWith(f.word))).Select(f => f.fact).ToList();
		if (answers.Count == 0)
		{
			answers.Add("I do not know about \"" + question + "\" yet.");
		}
		JsonArray responses = new JsonArray(answers.Select(a => (JsonNode)new JsonObject { ["activityType"] = "answer", ["ordinaryText"] = a, ["phoneticText"] = a, ["responseType"] = "text", ["sourceType"] = "facts" }).ToArray());
		return new JsonObject { ["activityId"] = Guid.NewGuid().ToString("N"), ["sections"] = new JsonArray(new JsonObject { ["utterancePart"] = question, ["responses"] = responses }) };
	}

	// The user and password of a Basic Authorization header.
	static string[] Credentials(HttpListenerRequest request)
	{
		string header = request.Headers["Authorization"];
		if (string.IsNullOrEmpty(header) || !header.StartsWith("Basic "))
		{
			return null;
		}
		string pair = Encoding.ASCII.GetString(Convert.FromBase64String(header.Substring(6)));
		int colon = pair.IndexOf(':');
		return colon < 0 ? null : new[] { pair.Substring(0, colon), pair.Substring(colon + 1) };
	}

	static (int, string, string) Json(JsonNode reply)
	{
		return (200, "application/json", reply.ToJsonString());
	}
}
