using System;
using System.Collections;
using System.Threading;
using java.io;
using java.lang;
using java.util;
using bririlin.common.cfg;
using bririlin.unity.form;
using bririlin.unity.io;
using bririlin.unity.surface;
using bririlin.unity.system;
using bririlin.unity.ui;
using bririlin.unity.util;
using game;
using main;
using form;
using surface;

namespace bririlin.unity.form
{
	public class FormBase
	{
		public FormBase(int p0)
		{
		}
		public virtual bool Init()
		{
			throw new NotImplementedException();
		}
		public virtual bool Update()
		{
			throw new NotImplementedException();
		}
		public virtual void Draw(Graphics p0)
		{
			throw new NotImplementedException();
		}
		public virtual bool Resume()
		{
			throw new NotImplementedException();
		}
		public virtual bool Finish()
		{
			throw new NotImplementedException();
		}
		public virtual bool CheckMainWindow()
		{
			throw new NotImplementedException();
		}
	}
}
