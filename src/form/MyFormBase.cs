/*
 * The common base of the game's forms. The constructor caches the four singletons, Push and Pop
 * forward to the FormManager, and the soft labels are stored as four strings. DrawSoftLabel shows
 * the first two, and AppData.IsPushSoftLabel compares key presses against them. LT returns text
 * unchanged or fills its placeholders through StringUtil.Replace.
 */
using bririlin.unity.form;
using bririlin.unity.ui;
using bririlin.unity.util;
using main;
using surface;

namespace form
{
	/// <summary>
	/// The base of the game's forms: the shared objects, the soft labels and the texts.
	/// </summary>
	public class MyFormBase : FormBase
	{
		public AppData apdat_;
		public Canvas canvas_;
		public FormManager formMan_;
		public GameView view_;
		public int result_;
		/// <summary>
		/// Slots 0 and 1 are the left and right soft keys that get drawn and matched; slots 2 and 3
		/// are only stored.
		/// </summary>
		public string[] softLabel_ = new string[4];
		public int frameRate_;

		public MyFormBase(int id) : base(id)
		{
			apdat_ = AppData.GetInstance();
			canvas_ = Canvas.GetInstance();
			formMan_ = FormManager.GetInstance();
			view_ = GameView.GetInstance();
		}

		public void SetSoftLabel(string left, string right, string left2, string right2)
		{
			softLabel_ = new string[] { left, right, left2, right2 };
		}

		// The bottom line of the screen: the labels of the soft keys.
		public void DrawSoftLabel(Graphics g)
		{
			// Null or empty labels are skipped, so a form can leave a soft key blank.
			if (!string.IsNullOrEmpty(softLabel_[0]))
			{
				g.DrawString("[" + softLabel_[0] + "]", 2, view_.GetGameHeight() - 14);
			}
			if (!string.IsNullOrEmpty(softLabel_[1]))
			{
				g.DrawString("[" + softLabel_[1] + "]", 180, view_.GetGameHeight() - 14);
			}
		}

		public static string LT(string text)
		{
			return text;
		}

		public static string LT(string text, string args)
		{
			// The arguments arrive as one string; GameForm passes its date parts separated by tabs
			// for "<0>", "<1>" and "<2>".
			return StringUtil.Replace(text, args);
		}

		public void SetFrameRate(int fps, int wait, bool fixedRate)
		{
			frameRate_ = fps;
		}

		public bool Pop()
		{
			return formMan_.Pop();
		}

		public bool Push(FormBase form)
		{
			return formMan_.Push(form);
		}

		public bool Push(string message)
		{
			// The message becomes a SubForm dialog and is pushed like any form.
			return formMan_.Push(SubForm.MakeDialog(message));
		}
	}
}
