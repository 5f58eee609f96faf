// Stand-in for the engine's Debug, UnityException and MissingReferenceException (UnityEngine): log calls go
// to the stand-in-only Debug.LogHandler event when someone listens, else to the console;
// Application.logMessageReceived is raised as well.
using System;

namespace UnityEngine
{
	public enum LogType { Error = 0, Assert = 1, Warning = 2, Log = 3, Exception = 4 }

	public static class Debug
	{
		// stand-in only: receives every log line (type, message); when nobody listens the line goes to Console.Out
		public static event Action<LogType, string> LogHandler;

		// a release build, as on a device
		public static bool isDebugBuild { get { return false; } }

		internal static void Write(LogType type, string message, string stackTrace)
		{
			var h = LogHandler;
			if (h != null) h(type, message);
			else Console.Out.WriteLine((type == LogType.Log ? "" : "[" + type + "] ") + message + (type == LogType.Exception ? "\n" + stackTrace : ""));
			Application.RaiseLog(message, stackTrace ?? "", type);
		}

		static string Str(object message) { return message == null ? "Null" : message.ToString(); }

		public static void Log(object message) { Write(LogType.Log, Str(message), null); }
		public static void Log(object message, Object context) { Write(LogType.Log, Str(message), null); }
		public static void LogWarning(object message) { Write(LogType.Warning, Str(message), null); }
		public static void LogWarningFormat(string format, params object[] args) { Write(LogType.Warning, string.Format(format, args), null); }
		public static void LogError(object message) { Write(LogType.Error, Str(message), null); }
		public static void LogError(object message, Object context) { Write(LogType.Error, Str(message), null); }
		public static void LogErrorFormat(string format, params object[] args) { Write(LogType.Error, string.Format(format, args), null); }
		public static void LogException(Exception exception) { LogException(exception, null); }
		public static void LogException(Exception exception, Object context)
		{
			Write(LogType.Exception, exception.GetType().Name + ": " + exception.Message, exception.StackTrace);
		}

		public static void DrawRay(Vector3 start, Vector3 dir) { }
	}

	public class UnityException : Exception
	{
		public UnityException(string message) : base(message) { }
	}

	public class MissingReferenceException : Exception
	{
		public MissingReferenceException() : base("The object of type has been destroyed but you are still trying to access it.") { }
	}
}
