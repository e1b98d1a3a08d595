/*
 * Starts the game and drives it frame by frame. Start registers this instance, builds the
 * singletons and a fresh AppData with its game and title forms, then pushes the boot form. Update
 * steps coroutines and the application frame first, then updates and draws the form stack only
 * while it is non-empty.
 */
using bririlin.unity.ui;
using form;

namespace main
{
	/// <summary>
	/// The class the engine starts: Start once, then Update every frame.
	/// </summary>
	public class Main : UnityEngine.MonoBehaviour
	{
		private static Main instance_;

		public static Main GetInstance()
		{
			return instance_;
		}

		public void Start()
		{
			instance_ = this;
			new IApplication();
			Canvas.GetInstance();
			FormManager fm = FormManager.GetInstance();
			fm.RemoveAllForms();
			AppData apdat = AppData.instance_ = new AppData();
			apdat.frmGame_ = new GameForm();
			apdat.frmTitle_ = new TitleForm();
			fm.Push(new BootForm());
		}

		public void Update()
		{
			RunCoroutines();
			IApplication.GetCurrentApp().Frame();
			FormManager fm = FormManager.GetInstance();
			if (!HasForms())
			{
				return;
			}
			fm.Update();
			fm.DrawAllForms();
			MyFormBase top = fm.GetTopForm() as MyFormBase;
			if (top != null)
			{
				top.DrawSoftLabel(fm.graphics_);
			}
		}

		public bool HasForms()
		{
			return FormManager.GetInstance().Count() > 0;
		}
	}
}
