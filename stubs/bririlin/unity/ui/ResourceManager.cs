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
	public class ResourceManager
	{
		public Seb[] seb;
		public Image[] img;
		public Sound[] sound;
		public ResourceManager(string p0, string p1, string p2, string p3, string p4, string p5, string p6)
		{
		}
		public ResourceManager SetRecordNameBits(int p0)
		{
			throw new NotImplementedException();
		}
		public void Load(byte[] p0, int p1)
		{
			throw new NotImplementedException();
		}
		public void Load(string p0, int p1)
		{
			throw new NotImplementedException();
		}
		public void Dispose()
		{
			throw new NotImplementedException();
		}
	}
}
