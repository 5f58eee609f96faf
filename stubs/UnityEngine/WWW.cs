// Stand-in for the engine's WWW (UnityEngine): a real HTTP GET or POST, started on creation; isDone flips at
// a frame boundary of EngineLoop; text, bytes, responseHeaders (keys as sent), error, texture.
using System;
using System.Collections.Generic;
using System.Text;
using UnityEngine.Networking;

namespace UnityEngine
{
	/// <summary>
	/// The request runs as an HttpJob, and a poller registered with EngineLoop copies its result in
	/// and marks it done.
	/// </summary>
	public class WWW : CustomYieldInstruction, IDisposable
	{
		readonly HttpJob m_Job;
		bool m_Done, m_Disposed;
		byte[] m_Bytes = new byte[0];
		string m_Error;
		Dictionary<string, string> m_Headers = new Dictionary<string, string>();
		Texture2D m_Texture;

		public WWW(string url) : this(url, null, null) { }
		public WWW(string url, byte[] postData, Dictionary<string, string> headers)
		{
			this.url = url;
			m_Job = new HttpJob(url, postData == null ? "GET" : "POST", postData, headers, 0);
			EngineLoop.s_Pollers.Add(Poll);
		}

		bool Poll()
		{
			if (m_Disposed) return true;
			if (!m_Job.IsCompleted) return false;
			m_Bytes = m_Job.Body ?? new byte[0];
			m_Headers = new Dictionary<string, string>(m_Job.Headers);
			if (m_Job.Error != null) m_Error = m_Job.Error;
			else
			{
				m_Headers["STATUS"] = "HTTP/1.1 " + m_Job.Status + " " + m_Job.Reason;
				if (m_Job.Status >= 400) m_Error = m_Job.Status + " " + m_Job.Reason;
			}
			m_Done = true;
			return true;
		}

		public string url { get; }
		public bool isDone { get { return m_Done; } }
		public override bool keepWaiting { get { return !m_Done; } }
		public string error { get { return m_Error; } }
		public byte[] bytes { get { return m_Bytes; } }
		public string text { get { return m_Done ? Encoding.UTF8.GetString(m_Bytes) : ""; } }
		public Dictionary<string, string> responseHeaders { get { return m_Headers; } }
		/// <summary>
		/// The texture is built once and cached here, while Unity's WWW makes a new Texture2D on
		/// every read.
		/// </summary>
		public Texture2D texture
		{
			get
			{
				if (m_Texture == null)
				{
					m_Texture = new Texture2D(8, 8);
					m_Texture.LoadImage(m_Bytes);
				}
				return m_Texture;
			}
		}

		public void Dispose()
		{
			if (m_Disposed) return;
			m_Disposed = true;
			if (!m_Job.IsCompleted) m_Job.Abort();
		}

		public static string EscapeURL(string s) { return EscapeURL(s, Encoding.UTF8); }
		public static string EscapeURL(string s, Encoding e)
		{
			if (s == null) return null;
			var sb = new StringBuilder();
			foreach (byte b in e.GetBytes(s))
			{
				char c = (char)b;
				if ((c >= 'a' && c <= 'z') || (c >= 'A' && c <= 'Z') || (c >= '0' && c <= '9') || c == '-' || c == '_' || c == '.' || c == '*') sb.Append(c);
				else if (c == ' ') sb.Append('+');
				else sb.Append('%').Append(((int)b).ToString("x2"));
			}
			return sb.ToString();
		}
	}
}
