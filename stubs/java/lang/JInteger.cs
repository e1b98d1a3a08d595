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
	public class JInteger
	{
		public JInteger(int p0)
		{
		}
		public int IntValue()
		{
			throw new NotImplementedException();
		}
		public static int ParseInt(string p0)
		{
			throw new NotImplementedException();
		}
		public static JInteger ValueOf(string p0)
		{
			throw new NotImplementedException();
		}
		public static explicit operator int(JInteger p0)
		{
			throw new NotImplementedException();
		}
	}
}
