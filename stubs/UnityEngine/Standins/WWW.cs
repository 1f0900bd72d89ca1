// Stand-in for the engine's WWW and WWWForm: files are read from disk and http(s) goes through HttpClient, on a background task,
// to the server that Engine.Hosts maps the URL's host to (over plain http); a host it does not map is never reached. See README.
using System;
using System.Collections;
using System.Collections.Generic;
using System.IO;
using System.Net.Http;
using System.Text;
using System.Threading.Tasks;
using System.Web;

namespace UnityEngine
{
	public class WWW : IEngineWait
	{
		private static readonly HttpClient mClient = new HttpClient();
		private readonly Task mTask;
		private byte[] mBytes = new byte[0];
		private string mError;

		public WWW(string url) : this(url, null, (IDictionary)null)
		{
		}

		public WWW(string url, WWWForm form) : this(url, form.data, form.headers)
		{
		}

		public WWW(string url, byte[] postData, Dictionary<string, string> headers) : this(url, postData, (IDictionary)headers)
		{
		}

		public WWW(string url, byte[] postData, Hashtable headers) : this(url, postData, (IDictionary)headers)
		{
		}

		private WWW(string url, byte[] postData, IDictionary headers)
		{
			if (url.StartsWith("http://", StringComparison.OrdinalIgnoreCase) || url.StartsWith("https://", StringComparison.OrdinalIgnoreCase))
			{
				Uri uri = new Uri(url);
				// An unmapped host gives a WWW that is done at once, with this error and no bytes,
				// where Unity's WWW would send the request to that host.
				if (!Engine.Hosts.TryGetValue(uri.Host, out string server))
				{
					mError = "Host not mapped by ENGINE_HOSTS: " + uri.Host;
					mTask = Task.CompletedTask;
					return;
				}
				url = "http://" + server + uri.PathAndQuery;
			}
			mTask = Task.Run(() => Fetch(url, postData, headers));
		}

		public bool isDone
		{
			get { return mTask.IsCompleted; }
		}
		// Null on success, the reason otherwise.
		public string error
		{
			get { return isDone ? mError : null; }
		}
		public byte[] bytes
		{
			get { return isDone ? mBytes : new byte[0]; }
		}
		public string text
		{
			get { return Encoding.UTF8.GetString(bytes).TrimStart('\uFEFF'); }
		}

		bool IEngineWait.keepWaiting
		{
			get { return !isDone; }
		}

		private async Task Fetch(string url, byte[] postData, IDictionary headers)
		{
			try
			{
				if (!url.StartsWith("http://", StringComparison.OrdinalIgnoreCase))
				{
					string path = url.StartsWith("file:", StringComparison.OrdinalIgnoreCase) ? new Uri(url).LocalPath : url;
					mBytes = await File.ReadAllBytesAsync(path);
					return;
				}
				HttpRequestMessage request = new HttpRequestMessage(postData != null ? HttpMethod.Post : HttpMethod.Get, url);
				string contentType = "application/x-www-form-urlencoded";
				if (headers != null)
				{
					foreach (DictionaryEntry header in headers)
					{
						string name = header.Key.ToString();
						if (name.Equals("Content-Type", StringComparison.OrdinalIgnoreCase))
						{
							contentType = header.Value.ToString();
						}
						else
						{
							request.Headers.TryAddWithoutValidation(name, header.Value.ToString());
						}
					}
				}
				if (postData != null)
				{
					request.Content = new ByteArrayContent(postData);
					request.Content.Headers.TryAddWithoutValidation("Content-Type", contentType);
				}
				using (HttpResponseMessage response = await mClient.SendAsync(request))
				{
					mBytes = await response.Content.ReadAsByteArrayAsync();
					if (!response.IsSuccessStatusCode)
					{
						mError = (int)response.StatusCode + " " + response.ReasonPhrase;
					}
				}
			}
			catch (Exception e)
			{
				mError = e.Message;
			}
		}
	}

	public class WWWForm
	{
		private readonly StringBuilder mFields = new StringBuilder();

		public void AddField(string fieldName, string value, Encoding e = null)
		{
			Encoding encoding = e ?? Encoding.UTF8;
			mFields.Append(mFields.Length > 0 ? "&" : "").Append(HttpUtility.UrlEncode(fieldName, encoding)).Append('=').Append(HttpUtility.UrlEncode(value, encoding));
		}

		// The url-encoded fields.
		public byte[] data
		{
			get { return Encoding.ASCII.GetBytes(mFields.ToString()); }
		}

		// A fresh table on each call, as the caller may add its own headers.
		public Hashtable headers
		{
			get { return new Hashtable { { "Content-Type", "application/x-www-form-urlencoded" } }; }
		}
	}
}
