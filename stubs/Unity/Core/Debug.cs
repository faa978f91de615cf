// Stand-in for Unity's UnityEngine.Debug: log lines go to the host's output (the console by default).
using System;
using System.Globalization;

namespace UnityEngine
{
	public static class Debug
	{
		static void Write(string line)
		{
			Action<string> output = UnityHost.Output;
			if (output != null) output(line);
		}

		static string Text(object message)
		{
			if (message == null) return "Null";
			// Numbers print the same on every machine.
			return message is IFormattable f ? f.ToString(null, CultureInfo.InvariantCulture) : message.ToString();
		}

		public static void Log(object message)
		{
			Write(Text(message));
		}

		public static void Log(object message, Object context)
		{
			Write(Text(message));
		}

		public static void LogWarning(object message)
		{
			Write("[warning] " + Text(message));
		}

		public static void LogWarning(object message, Object context)
		{
			Write("[warning] " + Text(message));
		}

		public static void LogError(object message)
		{
			Write("[error] " + Text(message));
		}

		public static void LogError(object message, Object context)
		{
			Write("[error] " + Text(message));
		}

		// An exception a script threw; the frame goes on, as in Unity.
		public static void LogException(Exception exception)
		{
			string text = "[exception] " + exception.GetType().Name + ": " + exception.Message;
			// The script's frames only, not the engine's reflection calls.
			foreach (string line in (exception.StackTrace ?? "").Split('\n'))
			{
				if (line.Contains(" System.Reflection.") || line.Contains(" UnityEngine.Engine.") || line.Contains(" UnityEngine.Scheduler.")) continue;
				if (line.Trim().Length > 0) text += Environment.NewLine + line.TrimEnd('\r');
			}
			Write(text);
		}

		public static void LogException(Exception exception, Object context)
		{
			LogException(exception);
		}
	}
}
