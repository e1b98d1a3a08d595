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
	public class Seb
	{
		public int[] GetSprite(int p0, int p1)
		{
			throw new NotImplementedException();
		}
		public int[][] GetSprites(int p0)
		{
			throw new NotImplementedException();
		}
		public void Draw(Graphics p0, int p1, int p2, Image[] p3)
		{
			throw new NotImplementedException();
		}
		public void Draw(Graphics p0, int p1, int p2, Image[] p3, int p4)
		{
			throw new NotImplementedException();
		}
		public void DrawFrame(Graphics p0, int p1, int p2, Image[] p3, int p4)
		{
			throw new NotImplementedException();
		}
		public int GetMaxFrame()
		{
			throw new NotImplementedException();
		}
		public void Frame()
		{
			throw new NotImplementedException();
		}
	}
}
