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
	public class IApplication
	{
		public static IApplication GetCurrentApp()
		{
			throw new NotImplementedException();
		}
		public void RunOnUiThread(ThreadStart p0, bool p1)
		{
			throw new NotImplementedException();
		}
		public IEnumerator DoProcOnSrv(string p0, string[] p1)
		{
			throw new NotImplementedException();
		}
		public static string GetRetOfSrvProc()
		{
			throw new NotImplementedException();
		}
	}
}
