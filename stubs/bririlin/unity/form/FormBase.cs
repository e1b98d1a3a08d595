// Stand-in for the framework's form: the life-cycle hooks that FormManager calls.
using bririlin.unity.ui;

namespace bririlin.unity.form
{
	public class FormBase
	{
		public FormBase(int id)
		{
		}
		public virtual bool Init()
		{
			return true;
		}
		public virtual bool Update()
		{
			return true;
		}
		public virtual void Draw(Graphics g)
		{
		}
		public virtual bool Resume()
		{
			return true;
		}
		public virtual bool Finish()
		{
			return true;
		}
		public virtual bool CheckMainWindow()
		{
			return true;
		}
	}
}
