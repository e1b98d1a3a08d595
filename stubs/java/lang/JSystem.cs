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
	public static class JSystem
	{
		public static void Arraycopy(object p0, int p1, object p2, int p3, int p4)
		{
			throw new NotImplementedException();
		}
		public static long CurrentTimeMillis()
		{
			throw new NotImplementedException();
		}
	}
}
