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
	public class JarInflater
	{
		public JarInflater(byte[] p0)
		{
		}
		public InputStream GetInputStream(string p0)
		{
			throw new NotImplementedException();
		}
		public void Close()
		{
			throw new NotImplementedException();
		}
	}
}
