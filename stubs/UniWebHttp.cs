// Stands in for the UniWeb HTTP plug-in (namespace HTTP): Request over System.Net.Http; WebSocket finds no network
using System;
using System.Collections;
using System.Collections.Generic;
using System.Net.Http;
using System.Text;
using System.Threading.Tasks;
using UnityEngine;

namespace HTTP
{
	public enum RequestState { Waiting, Done }

	public class Response
	{
		public int status;
		public string message;
		public byte[] bytes;

		public string Text { get { return bytes == null ? null : Encoding.UTF8.GetString(bytes); } }
	}

	public class Request
	{
		public static byte[] EOL = { (byte)'\r', (byte)'\n' };

		// One client for all requests; no network here, so a request ends within the timeout at the latest.
		static readonly HttpClient client = new HttpClient { Timeout = TimeSpan.FromSeconds(5) };

		public Response response;
		public Exception exception;
		public RequestState state = RequestState.Waiting;

		readonly string method;
		readonly Uri uri;
		readonly byte[] bytes;
		readonly List<KeyValuePair<string, string>> headers = new List<KeyValuePair<string, string>>();
		bool done;

		public Request(string method, string uri)
		{
			this.method = method;
			this.uri = new Uri(uri);
		}

		public Request(string uri, WWWForm form)
		{
			this.method = "POST";
			this.uri = new Uri(uri);
			this.bytes = form.data;
			foreach (KeyValuePair<string, string> header in form.headers)
			{
				SetHeader(header.Key, header.Value);
			}
		}

		public bool isDone { get { return done; } }

		public void SetHeader(string name, string value)
		{
			headers.RemoveAll(h => string.Equals(h.Key, name, StringComparison.OrdinalIgnoreCase));
			headers.Add(new KeyValuePair<string, string>(name, value));
		}

		/// <summary>
		/// Sends on a background task; the result lands on the main loop (isDone, response or exception).
		/// </summary>
		public void Send()
		{
			var message = new HttpRequestMessage(new HttpMethod(method), uri);
			if (bytes != null)
			{
				message.Content = new ByteArrayContent(bytes);
			}
			foreach (KeyValuePair<string, string> header in headers)
			{
				if (!message.Headers.TryAddWithoutValidation(header.Key, header.Value) && message.Content != null)
				{
					message.Content.Headers.TryAddWithoutValidation(header.Key, header.Value);
				}
			}
			Task.Run(async () => {
				Response result = null;
				Exception error = null;
				try
				{
					using (HttpResponseMessage answer = await client.SendAsync(message))
					{
						result = new Response();
						result.status = (int)answer.StatusCode;
						result.message = answer.ReasonPhrase;
						result.bytes = await answer.Content.ReadAsByteArrayAsync();
					}
				}
				catch (Exception e)
				{
					error = e;
				}
				HeadlessEngine.Post(() => {
					response = result;
					exception = error;
					state = RequestState.Done;
					done = true;
				});
			});
		}
	}

	public class WebSocket
	{
		public delegate void OnTextMessageHandler(string message);
		public event OnTextMessageHandler OnTextMessageRecv;

		bool closed;

		/// <summary>
		/// Runs as a coroutine until the connection ends; here it ends as soon as Connect fails.
		/// </summary>
		public IEnumerator Dispatcher()
		{
			while (!closed)
			{
				yield return null;
			}
		}

		public void Connect(string uri)
		{
			Debug.LogWarning("WebSocket: cannot connect to " + uri + ": no network");
			closed = true;
		}

		public void Send(string message)
		{
			Debug.LogWarning("WebSocket: not connected, message dropped: " + message);
		}
	}
}
