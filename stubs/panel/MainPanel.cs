// Stand-in for the text-entry panel: printed when shown, it stays open until the host answers it (`type TEXT`).
using System;
using bririlin.unity.ui;

namespace panel
{
	public class MainPanel
	{
		private static Action<string> pending_;
		private readonly string title_, text_;

		public MainPanel(string title, string text)
		{
			title_ = title;
			text_ = text;
		}
		public void Show(Canvas canvas, Action<string> callback)
		{
			Console.WriteLine("panel: " + title_ + " | " + text_);
			pending_ = callback;
		}
		// Calls the open panel's callback once; null cancels.
		public static void Answer(string text)
		{
			Action<string> callback = pending_;
			pending_ = null;
			if (callback != null)
			{
				callback(text);
			}
		}
		public static bool IsOpen()
		{
			return pending_ != null;
		}
	}
}
