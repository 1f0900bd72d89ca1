// Base of the stand-ins for the game's servers (see README): an HttpListener on 127.0.0.1 that answers one request at a
// time on a task of its own, until it is disposed.
using System;
using System.IO;
using System.Net;
using System.Net.Sockets;
using System.Text;
using System.Threading.Tasks;

public abstract class StandInServer : IDisposable
{
	readonly HttpListener mListener = new HttpListener();

	// Port 0 takes a free one.
	protected StandInServer(int port)
	{
		if (port == 0)
		{
			TcpListener probe = new TcpListener(IPAddress.Loopback, 0);
			probe.Start();
			port = ((IPEndPoint)probe.LocalEndpoint).Port;
			probe.Stop();
		}
		Address = "127.0.0.1:" + port;
		mListener.Prefixes.Add("http://" + Address + "/");
		mListener.Start();
		Task.Run(Serve);
	}

	// Where the server listens, as Engine.Hosts takes it.
	public string Address { get; private set; }

	// The status, content type and text of the answer to a request with the given body.
	protected abstract (int status, string contentType, string text) Answer(HttpListenerRequest request, string body);

	async Task Serve()
	{
		while (true)
		{
			HttpListenerContext context;
			try
			{
				context = await mListener.GetContextAsync();
			}
			catch (Exception)
			{
				return;
			}
			string body = new StreamReader(context.Request.InputStream, Encoding.UTF8).ReadToEnd();
			(int status, string contentType, string text) answer;
			try
			{
				answer = Answer(context.Request, body);
			}
			catch (Exception e)
			{
				answer = (400, "text/plain", e.Message);
			}
			byte[] bytes = Encoding.UTF8.GetBytes(answer.text);
			context.Response.StatusCode = answer.status;
			context.Response.ContentType = answer.contentType;
			context.Response.ContentLength64 = bytes.Length;
			context.Response.OutputStream.Write(bytes, 0, bytes.Length);
			context.Response.Close();
		}
	}

	public void Dispose()
	{
		mListener.Close();
	}
}
