// Stand-in for the framework's form stack: the top form updates, every form draws, bottom first.
using System.Collections.Generic;
using bririlin.unity.form;

namespace bririlin.unity.ui
{
	public class FormManager
	{
		private static FormManager instance_;
		private readonly List<FormBase> forms_ = new List<FormBase>();
		public Graphics graphics_ = new Graphics();

		public static FormManager GetInstance()
		{
			if (instance_ == null)
			{
				instance_ = new FormManager();
			}
			return instance_;
		}
		public bool Push(FormBase form)
		{
			form.Init();
			forms_.Add(form);
			return true;
		}
		public bool Pop()
		{
			FormBase top = GetTopForm();
			if (top == null)
			{
				return false;
			}
			top.Finish();
			forms_.RemoveAt(forms_.LastIndexOf(top));
			if (forms_.Count > 0)
			{
				GetTopForm().Resume();
			}
			return true;
		}
		public bool RemoveAllForms()
		{
			for (int i = forms_.Count - 1; i >= 0; i--)
			{
				forms_[i].Finish();
			}
			forms_.Clear();
			return true;
		}
		public void DrawAllForms()
		{
			graphics_.strings_.Clear();
			graphics_.ClearClip();
			graphics_.frame_++;
			foreach (FormBase form in forms_.ToArray())
			{
				form.Draw(graphics_);
			}
		}
		// A form already on the stack becomes current by closing the forms above it.
		public bool ChangeCurrentForm(FormBase form, bool unused)
		{
			if (forms_.Contains(form))
			{
				while (GetTopForm() != form)
				{
					Pop();
				}
				return true;
			}
			FormBase top = GetTopForm();
			if (top != null)
			{
				top.Finish();
				forms_.RemoveAt(forms_.LastIndexOf(top));
			}
			return Push(form);
		}
		public FormBase GetForm(int index)
		{
			return index < 0 || index >= forms_.Count ? null : forms_[index];
		}
		// A form under the top closes; the top stays current.
		public bool RemoveForm(FormBase form)
		{
			form.Finish();
			return forms_.Remove(form);
		}
		public FormBase GetTopForm()
		{
			return forms_.Count == 0 ? null : forms_[forms_.Count - 1];
		}
		public void Update()
		{
			FormBase top = GetTopForm();
			if (top != null)
			{
				top.Update();
			}
		}
		public int Count()
		{
			return forms_.Count;
		}
	}
}
