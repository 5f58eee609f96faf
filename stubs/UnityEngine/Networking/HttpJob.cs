// Stand-in for the engine's web transport (UnityEngine.Networking, internal): one real HTTP request through
// HttpClient (file:// read from disk); the owner sees the result at a frame boundary via EngineLoop.
using System;
using System.Collections.Generic;
using System.IO;
using System.Net.Http;
using System.Threading;
using System.Threading.Tasks;

namespace UnityEngine.Networking
{
	internal sealed class HttpJob
	{
		static readonly HttpClient s_Client = new HttpClient(new SocketsHttpHandler { AllowAutoRedirect = true, UseCookies = false }) { Timeout = Timeout.InfiniteTimeSpan };

		internal long Status;
		internal string Reason = "";
		internal byte[] Body = new byte[0];
		internal Dictionary<string, string> Headers = new Dictionary<string, string>();
		internal string Error;          // set when the request could not be made
		internal bool Cancelled;
		readonly CancellationTokenSource m_Cancel = new CancellationTokenSource();
		readonly Task m_Task;

		internal HttpJob(string url, string method, byte[] body, IEnumerable<KeyValuePair<string, string>> headers, int timeoutSeconds)
		{
			if (timeoutSeconds > 0) m_Cancel.CancelAfter(TimeSpan.FromSeconds(timeoutSeconds));
			m_Task = Run(url, method, body, headers);
		}

		internal bool IsCompleted { get { return m_Task.IsCompleted; } }
		internal void Abort() { Cancelled = true; m_Cancel.Cancel(); }

		async Task Run(string url, string method, byte[] body, IEnumerable<KeyValuePair<string, string>> headers)
		{
			try
			{
				var uri = new Uri(url, UriKind.RelativeOrAbsolute);
				if (!uri.IsAbsoluteUri || uri.IsFile)
				{
					string path = uri.IsAbsoluteUri ? uri.LocalPath : url;
					if (!File.Exists(path)) { Error = "Cannot open file " + path; return; }
					Body = await File.ReadAllBytesAsync(path, m_Cancel.Token).ConfigureAwait(false);
					Status = 200;
					return;
				}
				using (var req = new HttpRequestMessage(new HttpMethod(method), uri))
				{
					if (body != null) req.Content = new ByteArrayContent(body);
					bool hasType = false;
					if (headers != null)
						foreach (var h in headers)
						{
							if (h.Key.Equals("Content-Type", StringComparison.OrdinalIgnoreCase)) hasType = true;
							if (!req.Headers.TryAddWithoutValidation(h.Key, h.Value))
							{
								if (req.Content == null) req.Content = new ByteArrayContent(new byte[0]);
								req.Content.Headers.Remove(h.Key);
								req.Content.Headers.TryAddWithoutValidation(h.Key, h.Value);
							}
						}
					if (req.Content != null && !hasType && body != null) req.Content.Headers.TryAddWithoutValidation("Content-Type", "application/x-www-form-urlencoded");
					using (var resp = await s_Client.SendAsync(req, m_Cancel.Token).ConfigureAwait(false))
					{
						Status = (long)resp.StatusCode;
						Reason = resp.ReasonPhrase ?? "";
						var hs = new Dictionary<string, string>();
						foreach (var h in resp.Headers) hs[h.Key] = string.Join(", ", h.Value);
						foreach (var h in resp.Content.Headers) hs[h.Key] = string.Join(", ", h.Value);
						Body = await resp.Content.ReadAsByteArrayAsync(m_Cancel.Token).ConfigureAwait(false);
						Headers = hs;
					}
				}
			}
			catch (OperationCanceledException) { Error = Cancelled ? "Request aborted" : "Request timeout"; }
			catch (HttpRequestException e) { Error = "Cannot connect to destination host (" + e.Message + ")"; }
			catch (Exception e) { Error = e.Message; }
		}
	}
}
