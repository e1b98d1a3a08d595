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
	public static class StreamUtil
	{
		public static byte[] Read(InputStream p0)
		{
			throw new NotImplementedException();
		}
		public static void WriteString(OutputStream p0, string p1)
		{
			throw new NotImplementedException();
		}
		public static void WriteInt(OutputStream p0, int p1)
		{
			throw new NotImplementedException();
		}
		public static string ReadString(InputStream p0)
		{
			throw new NotImplementedException();
		}
		public static int ReadInt(InputStream p0)
		{
			throw new NotImplementedException();
		}
	}
}
