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

namespace bririlin.unity.util
{
	public static class StringUtil
	{
		public static string[] Split(string p0, string p1)
		{
			throw new NotImplementedException();
		}
		public static string[] Split(string p0, string p1, bool p2)
		{
			throw new NotImplementedException();
		}
		public static string[] Split(string p0, string p1, bool p2, bool p3, bool p4)
		{
			throw new NotImplementedException();
		}
		public static string Replace(string p0, string p1, string p2)
		{
			throw new NotImplementedException();
		}
		public static string Replace(string p0, string p1)
		{
			throw new NotImplementedException();
		}
		public static string[] LoadStringArray(JarInflater p0, string p1)
		{
			throw new NotImplementedException();
		}
	}
}
