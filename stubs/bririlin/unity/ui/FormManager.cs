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

namespace bririlin.unity.ui
{
	public class FormManager
	{
		public static FormManager GetInstance()
		{
			throw new NotImplementedException();
		}
		public bool Push(FormBase p0)
		{
			throw new NotImplementedException();
		}
		public bool Pop()
		{
			throw new NotImplementedException();
		}
		public bool RemoveAllForms()
		{
			throw new NotImplementedException();
		}
		public void DrawAllForms()
		{
			throw new NotImplementedException();
		}
		public bool ChangeCurrentForm(FormBase p0, bool p1)
		{
			throw new NotImplementedException();
		}
		public FormBase GetTopForm()
		{
			throw new NotImplementedException();
		}
	}
}
