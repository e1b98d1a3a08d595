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

namespace java.util
{
	public class Vector
	{
		public Vector()
		{
		}
		public int Size()
		{
			throw new NotImplementedException();
		}
		public object ElementAt(int p0)
		{
			throw new NotImplementedException();
		}
		public void AddElement(object p0)
		{
			throw new NotImplementedException();
		}
		public void RemoveElementAt(int p0)
		{
			throw new NotImplementedException();
		}
		public void SetElementAt(object p0, int p1)
		{
			throw new NotImplementedException();
		}
		public void RemoveAllElements()
		{
			throw new NotImplementedException();
		}
	}
}
