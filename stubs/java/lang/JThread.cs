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

namespace java.lang
{
	public class JThread
	{
		public JThread(JRunnable p0)
		{
		}
		public JThread(Action p0)
		{
		}
		public void Start()
		{
			throw new NotImplementedException();
		}
		public static void Sleep(long p0)
		{
			throw new NotImplementedException();
		}
	}
}
