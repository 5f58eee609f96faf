/*
 * Collects debug text into named in-memory logs, each with a queue of lines and a table of keyed
 * values that later writes replace. The static Log methods all route to one lazily created log
 * named BasicLog. Instances built in debug mode with isShowGUI register with the LogViewer
 * singleton. Every Add method records only while BasicConfig's debug mode is on, and Output
 * assembles the name, keyed values and lines into one text block for display.
 */
using System.Text;
using UnityEngine;
using System.Collections.Generic;

namespace VELBEVEX
{
	public class LHDebug
	{
		private const string OutputLogPath = "Assets/Local";

		private Dictionary<string, string> keyLogs = new Dictionary<string, string>();

		private static LHDebug basicLogObject = null;

		/// <summary>
		/// Built once on first use; if that first use happens while debug mode is off, it is never
		/// registered with the viewer.
		/// </summary>
		private static LHDebug BasicLogObject
		{
			get
			{
				var ret = basicLogObject;
				if (ret == null)
				{
					ret = new LHDebug("BasicLog", true);
				}
				basicLogObject = ret;
				return ret;
			}
		}

		public string LogName
		{
			get;
			private set;
		}

		public Queue<string> Logs
		{
			get;
			private set;
		}

		public string LogString
		{
			get
			{
				// Lines come out oldest first, in the order they were queued.
				return string.Join("\n", Logs.ToArray());
			}
		}

		private static bool IsActiveLog
		{
			get
			{
				return BasicConfig.Instance.IsDebugMode;
			}
		}

		#region public methods

		public string Output
		{
			get
			{
				var builder = new StringBuilder();

                builder.AppendFormat("LogName: {0}\n",LogName);
				// Each section and its separator appear only when it has entries; with nothing
				// logged, only the name line is returned.
				if (0 < keyLogs.Count)
				{
					builder.Append("=========================================================\n");
					foreach (var pair in keyLogs)
					{
                        // Keyed values print one per line in the dictionary's own enumeration
                        // order.
                        builder.AppendFormat("{0}: {1}", pair.Key, pair.Value);
						builder.AppendLine();
					}
				}
				if (0 < Logs.Count)
				{
					builder.Append("=========================================================\n");
					builder.Append(LogString);
				}

				return builder.ToString();
			}
		}

		/// <summary>
		/// ログを表示する
		/// (デバッグモードの時のみログを表示)
		/// </summary>
		public static void Log(object log)
		{
			if (IsActiveLog)
			{
				BasicLogObject.AddLog(log.ToString());
			}
		}

		/// <summary>
		/// ログを表示する
		/// </summary>
		public static void LogWarning(object log)
		{
			BasicLogObject.AddLogWarning(log);
		}

		/// <summary>
		/// ログを表示する
		/// </summary>
		public static void LogError(object log)
		{
			BasicLogObject.AddLogError(log);
		}

		/// <summary>
		/// ログを表示する
		/// </summary>
		public static void LogFormat(string format, params object[] logs)
		{
			BasicLogObject.AddLogFormat(format, logs);
		}

		/// <summary>
		/// ログを表示する
		/// </summary>
		public static void LogWarningFormat(string format, params object[] logs)
		{
			BasicLogObject.AddLogWarningFormat(format, logs);
		}

		/// <summary>
		/// ログを表示する
		/// </summary>
		public static void LogErrorFormat(string format, params object[] logs)
		{
			BasicLogObject.AddLogErrorFormat(format, logs);
		}

		/// <summary>
		/// ログを表示する
		/// (デバッグモードの時のみログを表示)
		/// </summary>
		public static void LogKey(string key, object value)
		{
			BasicLogObject.AddKey(key, value);
		}

		#endregion

		public static void WriteLogsToFile(string path, bool isAdditive = false)
		{
		}

		public LHDebug(string logName, bool isShowGUI = false)
		{
			LogName = logName;
			Logs = new Queue<string>();

			// Registration is decided once, here; a log built while debug mode is off stays off
			// the viewer even if debug mode turns on later.
			if (IsActiveLog)
			{
				if (isShowGUI)
				{
					SingletonMonoBehaviour<LogViewer>.CreateInstance();
					SingletonMonoBehaviour<LogViewer>.Instance.Add(this);
				}
			}
		}

		/// <summary>
		/// ログを表示する
		/// (デバッグモードの時のみログを表示)
		/// </summary>
		public void AddLog(object log)
		{
			if (IsActiveLog)
			{
				Logs.Enqueue(log.ToString());
			}
		}

		/// <summary>
		/// ログを表示する
		/// </summary>
		public void AddLogWarning(object log)
		{
			if (IsActiveLog)
			{
				// Warnings are wrapped in a yellow rich-text color tag and errors below in a red
				// one.
				Logs.Enqueue(string.Format("<color=yellow>{0}</color>", log.ToString()));
			}
		}

		/// <summary>
		/// ログを表示する
		/// </summary>
		public void AddLogError(object log)
		{
			if (IsActiveLog)
			{
				Logs.Enqueue(string.Format("<color=red>{0}</color>", log.ToString()));
			}
		}

		/// <summary>
		/// ログを表示する
		/// </summary>
		public void AddLogFormat(string format, params object[] logs)
		{
			if (IsActiveLog)
			{
				// string.Format throws a FormatException when a placeholder index exceeds the
				// arguments given.
				Logs.Enqueue(string.Format(format, logs));
			}
		}

		/// <summary>
		/// ログを表示する
		/// </summary>
		public void AddLogWarningFormat(string format, params object[] logs)
		{
			if (IsActiveLog)
			{
				Logs.Enqueue(string.Format("<color=yellow>{0}</color>", string.Format(format, logs)));
			}
		}

		/// <summary>
		/// ログを表示する
		/// </summary>
		public void AddLogErrorFormat(string format, params object[] logs)
		{
			if (IsActiveLog)
			{
				Logs.Enqueue(string.Format("<color=red>{0}</color>", string.Format(format, logs)));
			}
		}

		/// <summary>
		/// ログを表示する
		/// (デバッグモードの時のみログを表示)
		/// </summary>
		public void AddKey(string key, object log)
		{
			if (IsActiveLog)
			{
				// A repeated key overwrites its earlier value instead of adding a line, so keyed
				// entries show only the latest state.
				keyLogs[key] = log.ToString();
			}
		}

		/// <summary>
		/// ログの横線を表示する
		/// (デバッグモードの時のみログを表示)
		/// </summary>
		public void AddLine()
		{
			if (IsActiveLog)
			{
				Logs.Enqueue("---------------------------------------------------------");
			}
		}
		/// <summary>
		/// ログをリセットする
		/// </summary>
		public void Clear()
		{
			// Clears both stores regardless of debug mode.
			Logs.Clear();
			keyLogs.Clear();
		}
	}
}
