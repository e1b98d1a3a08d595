// Stand-in for the framework's blocking system dialog: printed, and answered by Dialog.answer_.
using System;

namespace bririlin.unity.ui
{
	public class Dialog
	{
		// Set by the host to read its next command; null answers 0.
		public static Func<int> answer_;

		private readonly string title_;
		private string text_;

		public Dialog(int type, string title)
		{
			title_ = title;
		}
		public void SetText(string text)
		{
			text_ = text;
		}
		public int Show()
		{
			Console.WriteLine("dialog: " + title_ + " | " + text_);
			return answer_ == null ? 0 : answer_();
		}
	}
}
