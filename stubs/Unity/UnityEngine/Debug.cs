// Stand-in for the Unity engine's Debug: log lines go to standard output.
using System;

namespace UnityEngine
{
	public static class Debug
	{
		public static void Log(object message) { Console.Out.WriteLine(message ?? "Null"); }
		public static void LogError(object message) { Console.Out.WriteLine("Error: " + (message ?? "Null")); }

		// The script's own stack frames, without the engine's reflection calls below them.
		public static void LogException(Exception exception)
		{
			string trace = exception.StackTrace ?? "";
			foreach (string engine in new[] { "   at InvokeStub_", "   at System.Reflection.", "   at UnityEngine.Coroutine.Advance" })
			{
				int cut = trace.IndexOf(engine, StringComparison.Ordinal);
				if (cut >= 0) trace = trace.Substring(0, cut);
			}
			LogError(exception.GetType().FullName + ": " + exception.Message + Environment.NewLine + trace.TrimEnd());
		}
	}
}
