/*
 * Keeps per-request debug text: Start opens a new LHDebug entry named after the command's ApiName
 * and makes it current, later writes go to that entry, and the readers return the names, one
 * entry's text, or all entries joined.
 */
using System.Collections.Generic;
using System.Linq;
using System.Text;
using UnityEngine;

namespace VELBEVEX.Network
{
	/// <summary>
	/// 通信デバッグユーティリティクラス.
	/// </summary>
	public static class NetworkLog
	{
		public static string[] LogIndexes
		{
			get
			{
				return debugList.Select(l => l.LogName).ToArray();
			}
		}

		public static string Output
		{
			get
			{
				var sb = new StringBuilder();
				// Each entry's Output is followed by a line break, so entries appear as separate
				// blocks in the order they were started.
				foreach (var d in debugList)
				{
					sb.Append(d.Output);
					sb.AppendLine();
				}
				return sb.ToString();
			}
		}

		static List<LHDebug> debugList = new List<LHDebug>();

		static LHDebug current = null;

		public static string GetLog(string logName)
		{
			var log = string.Empty;
			// Every request adds an entry, so names can repeat; the first match wins, and an
			// unknown name gives an empty string.
			var l = debugList.FirstOrDefault(dbg => (dbg.LogName == logName));
			if(l != null)
			{
				log = l.LogString;
			}

			return log;
		}

		public static void Start(CommandBase command)
		{
			current = new LHDebug(command.ApiName, false);
			debugList.Add(current);
		}

		public static void Add(object log)
		{
			// Writers do nothing before the first Start or after Clear, because current is null
			// then.
			if (current == null) return;
			current.AddLog(log);
		}

		public static void Format(string format, params object[] logs)
		{
			if (current == null) return;
			current.AddLogFormat(format, logs);
		}

		public static void AddLine()
		{
			if (current == null) return;
			current.AddLine();
		}

		public static void Error(object log)
		{
			if (current == null) return;
			current.AddLogError(log);
		}

		public static void Clear()
		{
			debugList.Clear();
			current = null;
		}

		public static void WriteLogsToFile(string path, bool isAdditive = false)
		{
		}
	}
}
