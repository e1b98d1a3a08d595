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
	public class SecureString
	{
		public SecureString(string p0)
		{
		}
		public static SecureString ValueOf(string p0)
		{
			throw new NotImplementedException();
		}
		public bool EndsWith(string p0)
		{
			throw new NotImplementedException();
		}
		public string ToString()
		{
			throw new NotImplementedException();
		}
		public static string ToString(SecureString p0)
		{
			throw new NotImplementedException();
		}
	}
}
