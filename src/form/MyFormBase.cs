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

namespace form
{
	public class MyFormBase : bririlin.unity.form.FormBase
	{
		public MyFormBase(int p0) : base(p0)
		{
		}
		public AppData apdat_;
		public Canvas canvas_;
		public FormManager formMan_;
		public GameView view_;
		public int result_;
		public void SetSoftLabel(string p0, string p1, string p2, string p3)
		{
			throw new NotImplementedException();
		}
		public static string LT(string p0)
		{
			throw new NotImplementedException();
		}
		public static string LT(string p0, string p1)
		{
			throw new NotImplementedException();
		}
		public void SetFrameRate(int p0, int p1, bool p2)
		{
			throw new NotImplementedException();
		}
		public bool Pop()
		{
			throw new NotImplementedException();
		}
		public bool Push(FormBase p0)
		{
			throw new NotImplementedException();
		}
		public bool Push(string p0)
		{
			throw new NotImplementedException();
		}
	}
}
