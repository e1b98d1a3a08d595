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

namespace game
{
	public class Enemy
	{
		public Enemy(int p0, string p1)
		{
		}
		public bool exist_;
		public int x_;
		public int y_;
		public string name_;
		public int battleState_;
		public int battleDir_;
		public Ship battleShip_;
		public int strength_;
		public int hp_;
		public int hpMax_;
		public int action_;
		public int point_;
		public void Draw(Graphics p0, int p1, int p2)
		{
			throw new NotImplementedException();
		}
		public void DrawView(Graphics p0, int p1, int p2, int p3, int p4)
		{
			throw new NotImplementedException();
		}
	}
}
