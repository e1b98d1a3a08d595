/*
 * The title screen. B starts a new game at once when there is no save; otherwise it pushes the
 * save menu. On the next Update after that menu closes, the form acts on the menu's result_: 0
 * loads, 1 starts anew, 2 deletes the save. The right soft key opens the restore form.
 */
using bririlin.unity.ui;
using main;

namespace form
{
	public class TitleForm : MyFormBase
	{
		/// <summary>
		/// Kept only so that its result_ can be read once it has closed; it is cleared on that
		/// first read.
		/// </summary>
		private SubForm saveMenu_;

		public TitleForm() : base(2)
		{
		}
		public override bool Init()
		{
			base.Init();
			SetLabels();
			return true;
		}
		public override bool Resume()
		{
			base.Resume();
			SetLabels();
			return true;
		}
		private void SetLabels()
		{
			SetSoftLabel(AppData.softLabels_[0], LT("恢复购买"), null, null);
		}
		public override bool Update()
		{
			// Update runs only on the top form, so a kept save menu has been closed by now.
			if (saveMenu_ != null)
			{
				int result = saveMenu_.result_;
				saveMenu_ = null;
				if (result == 0)
				{
					// When the load fails the player stays on the title and sees a dialog.
					if (!apdat_.LoadGame())
					{
						return Push(LT("读取失败了。"));
					}
					return formMan_.ChangeCurrentForm(apdat_.frmGame_, false);
				}
				if (result == 1)
				{
					return StartNewGame();
				}
				if (result == 2)
				{
					// After deleting, the title stays up; the next B then starts a new game
					// directly.
					apdat_.DeleteGame();
				}
				return true;
			}
			if (canvas_.CheckKeyPulse(Canvas.KEY_SOFT2))
			{
				return Push(new system.form.RestoreForm());
			}
			if (canvas_.CheckKeyPulse(Canvas.KEY_B))
			{
				if (!apdat_.HasSaveGame())
				{
					return StartNewGame();
				}
				saveMenu_ = new SubForm(SubForm.TYPE_SAVE_MENU);
				return Push(saveMenu_);
			}
			return true;
		}
		private bool StartNewGame()
		{
			apdat_.NewGame();
			return formMan_.ChangeCurrentForm(apdat_.frmGame_, false);
		}
		public override void Draw(Graphics g)
		{
			g.DrawString(LT("港湾开发"), 80, 120);
			g.DrawString(LT("按B键开始"), 80, 200);
		}
	}
}
