// Starts the stand-in servers (see README) until it is stopped (Ctrl+C): the game centre on the first port given and the
// conversation service on the second [8080 8081], and prints the ENGINE_HOSTS value that maps the game's hosts to them.
using System;
using System.Linq;
using System.Threading;

static class Program
{
	static void Main(string[] args)
	{
		using GameCentreServer gameCentre = new GameCentreServer(args.Length > 0 ? int.Parse(args[0]) : 8080);
		using ConversationServer conversation = new ConversationServer(args.Length > 1 ? int.Parse(args[1]) : 8081);
		Console.WriteLine("ENGINE_HOSTS=\"" + string.Join(" ", GameCentreServer.Hosts.Select(host => host + "=" + gameCentre.Address).Concat(ConversationServer.Hosts.Select(host => host + "=" + conversation.Address))) + "\"");
		Console.WriteLine("Codes: " + string.Join(", ", gameCentre.Codes.Keys) + " (used: " + string.Join(", ", gameCentre.UsedCodes) + ")");
		Thread.Sleep(Timeout.Infinite);
	}
}
