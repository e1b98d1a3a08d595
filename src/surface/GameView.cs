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

namespace surface
{
	public class GameView
	{
		public static GameView GetInstance()
		{
			throw new NotImplementedException();
		}
		public bool CheckTouch(int p0, int p1)
		{
			throw new NotImplementedException();
		}
		public static void AddTouch(Graphics p0, int p1, int p2, int p3, int p4, int p5, int p6)
		{
			throw new NotImplementedException();
		}
		public int GetGameHeight()
		{
			throw new NotImplementedException();
		}
	}
}
