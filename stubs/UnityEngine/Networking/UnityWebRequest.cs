// Stand-in for the engine's UnityWebRequest, UnityWebRequestAsyncOperation, UnityWebRequestAssetBundle,
// DownloadHandler and DownloadHandlerAssetBundle (UnityEngine.Networking): real HTTP through HttpClient,
// started by SendWebRequest; completion is seen at a frame boundary of EngineLoop.
using System;
using System.Collections.Generic;

namespace UnityEngine.Networking
{
	public class UnityWebRequestAsyncOperation : AsyncOperation
	{
		public UnityWebRequest webRequest { get; internal set; }
	}

	public class UnityWebRequest : IDisposable
	{
		public enum Result { Success = 1, ConnectionError = 2, ProtocolError = 3 }

		readonly Dictionary<string, string> m_RequestHeaders = new Dictionary<string, string>();
		HttpJob m_Job;
		bool m_Disposed;
		internal Hash128? m_CacheHash;

		public UnityWebRequest(string url, string method) { this.url = url; this.method = method; }

		public string url { get; set; }
		public string method { get; set; }
		public int timeout { get; set; }
		public DownloadHandler downloadHandler { get; set; }
		public bool isDone { get; private set; }
		public Result result { get; private set; }
		public long responseCode { get; private set; }
		public string error { get; private set; }
		/// <summary>
		/// This jumps from 0 to 1 when the poller marks the request done. The engine reports the
		/// fraction received so far while the body arrives.
		/// </summary>
		public float downloadProgress { get { return isDone ? 1f : 0f; } }

		public UnityWebRequestAsyncOperation SendWebRequest()
		{
			var op = new UnityWebRequestAsyncOperation { webRequest = this };
			m_Job = new HttpJob(url, method, null, m_RequestHeaders, timeout);
			EngineLoop.s_Pollers.Add(() =>
			{
				if (m_Disposed) return true;
				if (!m_Job.IsCompleted) return false;
				responseCode = m_Job.Status;
				if (m_Job.Error != null) { error = m_Job.Error; result = Result.ConnectionError; }
				else if (m_Job.Status >= 400) { error = "HTTP/1.1 " + m_Job.Status + " " + m_Job.Reason; result = Result.ProtocolError; }
				else
				{
					result = Result.Success;
					if (m_CacheHash.HasValue) Caching.Add(url, m_CacheHash.Value);
				}
				downloadHandler?.Received(m_Job.Body ?? new byte[0], this);
				isDone = true;
				op.Complete();
				return true;
			});
			return op;
		}

		public void Dispose()
		{
			if (m_Disposed) return;
			m_Disposed = true;
			if (m_Job != null && !m_Job.IsCompleted) m_Job.Abort();
		}
	}

	public class DownloadHandler
	{
		internal virtual void Received(byte[] data, UnityWebRequest request) { }
	}

	public sealed class DownloadHandlerAssetBundle : DownloadHandler
	{
		AssetBundle m_Bundle;
		/// <summary>
		/// The received bytes are never read. On success, a bundle is made only from the URL's last
		/// path segment, or from the whole URL when it is relative. The engine decodes the bundle
		/// from the downloaded data.
		/// </summary>
		internal override void Received(byte[] data, UnityWebRequest request)
		{
			if (request.result == UnityWebRequest.Result.Success)
			{
				var path = new Uri(request.url, UriKind.RelativeOrAbsolute);
				m_Bundle = new AssetBundle(path.IsAbsoluteUri ? System.IO.Path.GetFileName(path.AbsolutePath) : request.url);
			}
		}
		public static AssetBundle GetContent(UnityWebRequest www) { return (www.downloadHandler as DownloadHandlerAssetBundle)?.m_Bundle; }
	}

	public static class UnityWebRequestAssetBundle
	{
		public static UnityWebRequest GetAssetBundle(string uri) { return GetAssetBundle(uri, 0u); }
		/// <summary>
		/// The crc argument is ignored here. The engine checks a non-zero crc against the
		/// downloaded bundle and fails the request on a mismatch.
		/// </summary>
		public static UnityWebRequest GetAssetBundle(string uri, uint crc)
		{
			return new UnityWebRequest(uri, "GET") { downloadHandler = new DownloadHandlerAssetBundle() };
		}
		public static UnityWebRequest GetAssetBundle(string uri, Hash128 hash, uint crc)
		{
			var r = GetAssetBundle(uri, crc);
			r.m_CacheHash = hash;
			return r;
		}
	}
}
