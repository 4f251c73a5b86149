// Stands in for Unity's WWW and WWWForm: a real HTTP request (HttpClient) in the background, yieldable from a coroutine.
// A failed request (no network, timeout after 5 s, a non-2xx status) ends with error set.
using System;
using System.Collections.Generic;
using System.IO;
using System.Net.Http;
using System.Text;
using System.Threading;
using System.Threading.Tasks;

namespace UnityEngine
{
	public class WWW : CustomYieldInstruction, IDisposable
	{
		static readonly HttpClient s_Client = new HttpClient { Timeout = Timeout.InfiniteTimeSpan };

		readonly CancellationTokenSource m_Cancel = new CancellationTokenSource(TimeSpan.FromSeconds(5));
		readonly Dictionary<string, string> m_ResponseHeaders = new Dictionary<string, string>();
		volatile bool m_Done;
		bool m_Disposed;
		string m_Error;
		byte[] m_Bytes;
		Texture2D m_Texture;

		public WWW(string url) : this(url, (byte[])null, null) { }
		public WWW(string url, WWWForm form) : this(url, form.data, form.headers) { }
		public WWW(string url, byte[] postData) : this(url, postData, null) { }

		// A request with postData is a POST, otherwise a GET.
		public WWW(string url, byte[] postData, Dictionary<string, string> headers) {
			this.url = url;
			Task.Run(() => Fetch(postData, headers));
		}

		public string url { get; private set; }
		public bool isDone { get { return m_Done; } }
		public override bool keepWaiting { get { return !m_Done; } }

		// Null on success; the failure's message, or "<code> <reason>" for a non-2xx status.
		public string error { get { return m_Done ? m_Error : null; } }
		public byte[] bytes { get { return m_Done && m_Bytes != null ? m_Bytes : new byte[0]; } }
		/// <summary>
		/// Always UTF-8 here; Unity's WWW uses the charset named in the Content-Type header when
		/// there is one.
		/// </summary>
		public string text { get { return Encoding.UTF8.GetString(bytes); } }
		public Dictionary<string, string> responseHeaders {
			get { return m_Done ? m_ResponseHeaders : new Dictionary<string, string>(); }
		}

		// A blank texture: the stand-in decodes no images.
		public Texture2D texture {
			get {
				if (m_Texture == null)
					m_Texture = new Texture2D(8, 8);
				return m_Texture;
			}
		}

		public void Dispose() {
			if (!m_Done) {
				m_Disposed = true;
				m_Cancel.Cancel();
			}
		}

		async Task Fetch(byte[] postData, Dictionary<string, string> headers) {
			try {
				HttpRequestMessage request = new HttpRequestMessage(postData != null ? HttpMethod.Post : HttpMethod.Get, url);
				if (postData != null)
					request.Content = new ByteArrayContent(postData);
				if (headers != null) {
					foreach (KeyValuePair<string, string> h in headers) {
						if (!request.Headers.TryAddWithoutValidation(h.Key, h.Value) && request.Content != null)
							request.Content.Headers.TryAddWithoutValidation(h.Key, h.Value);
					}
				}
				using (HttpResponseMessage response = await s_Client.SendAsync(request, m_Cancel.Token)) {
					m_Bytes = await response.Content.ReadAsByteArrayAsync(m_Cancel.Token);
					m_ResponseHeaders["STATUS"] = "HTTP/" + response.Version + " " + (int)response.StatusCode + " " + response.ReasonPhrase;
					foreach (KeyValuePair<string, IEnumerable<string>> h in response.Headers)
						m_ResponseHeaders[h.Key.ToUpperInvariant()] = string.Join(", ", h.Value);
					foreach (KeyValuePair<string, IEnumerable<string>> h in response.Content.Headers)
						m_ResponseHeaders[h.Key.ToUpperInvariant()] = string.Join(", ", h.Value);
					if (!response.IsSuccessStatusCode)
						m_Error = (int)response.StatusCode + " " + response.ReasonPhrase;
				}
			} catch (OperationCanceledException) {
				m_Error = m_Disposed ? "Request aborted" : "Request timeout";
			} catch (Exception e) {
				m_Error = e.Message;
			} finally {
				m_Done = true;
			}
		}
	}

	public class WWWForm
	{
		readonly List<KeyValuePair<string, string>> m_Fields = new List<KeyValuePair<string, string>>();
		readonly List<KeyValuePair<string, byte[]>> m_Files = new List<KeyValuePair<string, byte[]>>();
		readonly string m_Boundary = "----" + Guid.NewGuid().ToString("N");

		public void AddField(string fieldName, string value) {
			m_Fields.Add(new KeyValuePair<string, string>(fieldName, value));
		}
		public void AddField(string fieldName, int i) {
			AddField(fieldName, i.ToString());
		}
		public void AddBinaryData(string fieldName, byte[] contents) {
			m_Files.Add(new KeyValuePair<string, byte[]>(fieldName, contents));
		}

		public Dictionary<string, string> headers {
			get {
				Dictionary<string, string> h = new Dictionary<string, string>();
				h["Content-Type"] = m_Files.Count == 0 ? "application/x-www-form-urlencoded" : "multipart/form-data; boundary=\"" + m_Boundary + "\"";
				return h;
			}
		}

		// URL-encoded fields; multipart/form-data once binary data was added.
		public byte[] data {
			get {
				if (m_Files.Count == 0) {
					List<string> pairs = new List<string>();
					foreach (KeyValuePair<string, string> f in m_Fields)
						pairs.Add(Uri.EscapeDataString(f.Key) + "=" + Uri.EscapeDataString(f.Value ?? ""));
					return Encoding.UTF8.GetBytes(string.Join("&", pairs));
				}
				MemoryStream body = new MemoryStream();
				foreach (KeyValuePair<string, string> f in m_Fields)
					Part(body, "Content-Disposition: form-data; name=\"" + f.Key + "\"\r\nContent-Type: text/plain; charset=\"utf-8\"", Encoding.UTF8.GetBytes(f.Value ?? ""));
				foreach (KeyValuePair<string, byte[]> f in m_Files)
					Part(body, "Content-Disposition: form-data; name=\"" + f.Key + "\"; filename=\"" + f.Key + ".dat\"\r\nContent-Type: application/octet-stream", f.Value ?? new byte[0]);
				Write(body, "--" + m_Boundary + "--\r\n");
				return body.ToArray();
			}
		}

		void Part(MemoryStream body, string head, byte[] content) {
			Write(body, "--" + m_Boundary + "\r\n" + head + "\r\n\r\n");
			body.Write(content, 0, content.Length);
			Write(body, "\r\n");
		}

		static void Write(MemoryStream body, string s) {
			byte[] b = Encoding.UTF8.GetBytes(s);
			body.Write(b, 0, b.Length);
		}
	}
}
