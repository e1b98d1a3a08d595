// Stand-in for the framework's log: one line `log: TEXT` on standard output.
using System;

namespace bririlin.unity.util
{
	public static class Log
	{
		public static void Info(string text)
		{
			// Only the first line is printed, so an exception's text gives its type and message
			// without the stack trace.
			string line = text ?? string.Empty;
			int end = line.IndexOfAny(new[] { '\r', '\n' });
			Console.WriteLine("log: " + (end < 0 ? line : line.Substring(0, end)));
		}
		public static void Info(Exception e)
		{
			Info(e.GetType().FullName + ": " + e.Message);
		}
		public static void Info(string text, Exception e)
		{
			Info(e == null ? text : text + " " + e.GetType().FullName + ": " + e.Message);
		}
	}
}
