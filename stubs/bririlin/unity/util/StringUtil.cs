// Stand-in for the framework's string helpers: splitting, placeholder filling, text tables from a jar.
using System;
using System.Collections.Generic;
using System.IO;
using System.Text;

namespace bririlin.unity.util
{
	public static class StringUtil
	{
		// Splits on the literal separator and keeps empty fields; null or "" gives one empty field.
		public static string[] Split(string s, string sep)
		{
			return Split(s, sep, false, false, true);
		}
		// The flags: trim (each field trimmed), dropEmpty (empty fields left out) and all (false splits
		// at the first separator only, so MakeEvent's "id,text" keeps the commas of its text); the
		// three-argument form is Split(s, sep, trim, false, true).
		public static string[] Split(string s, string sep, bool trim)
		{
			return Split(s, sep, trim, false, true);
		}
		public static string[] Split(string s, string sep, bool trim, bool dropEmpty, bool all)
		{
			string[] fields = string.IsNullOrEmpty(s) ? new[] { string.Empty } : s.Split(sep, all ? int.MaxValue : 2);
			List<string> list = new List<string>();
			foreach (string f in fields)
			{
				string field = trim ? f.Trim() : f;
				if (!dropEmpty || field.Length > 0)
				{
					list.Add(field);
				}
			}
			return list.ToArray();
		}
		public static string Replace(string text, string from, string to)
		{
			return text.Replace(from, to);
		}
		// Fills <0>, <1>... with the tab-separated args.
		public static string Replace(string text, string args)
		{
			string[] list = Split(args, "\t");
			for (int i = 0; i < list.Length; i++)
			{
				text = text.Replace("<" + i + ">", list[i]);
			}
			return text;
		}
		public static string[] LoadStringArray(JarInflater jar, string name)
		{
			java.io.InputStream input = jar.GetInputStream(name);
			if (input == null)
			{
				throw new FileNotFoundException("no entry " + name + " in the jar");
			}
			string text = Encoding.UTF8.GetString(StreamUtil.Read(input)).Replace("\r\n", "\n");
			input.Close();
			if (text.EndsWith("\n", StringComparison.Ordinal))
			{
				text = text.Substring(0, text.Length - 1);
			}
			return text.Length == 0 ? new string[0] : text.Split('\n');
		}
	}
}
