// Stand-in for the game engine: UnityEngine.Debug, logging to standard output.
using System;

namespace UnityEngine
{
	public sealed class Debug
	{
		static readonly object s_Lock = new object();

		static void Write(string level, object message)
		{
			lock (s_Lock) { Console.Out.WriteLine(level + (message == null ? "Null" : message.ToString())); }
		}

		public static void Log(object message) { Write("", message); }
		/// <summary>
		/// The context object is ignored here, whereas Unity uses it to link the log entry to that
		/// object.
		/// </summary>
		public static void Log(object message, Object context) { Write("", message); }
		public static void LogWarning(object message) { Write("Warning: ", message); }
		public static void LogWarning(object message, Object context) { Write("Warning: ", message); }
		public static void LogError(object message) { Write("Error: ", message); }
		public static void LogError(object message, Object context) { Write("Error: ", message); }
		public static void LogException(Exception exception) { Write("Exception: ", exception); }
		public static void LogException(Exception exception, Object context) { Write("Exception: ", exception); }
	}
}
