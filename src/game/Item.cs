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
	public class Item
	{
		public Item(int p0, string p1)
		{
		}
		public int id_;
		public int type_;
		public string name_;
		public string explain_;
		public int researchFunds_;
		public int GetSalePrice()
		{
			throw new NotImplementedException();
		}
		public void LoadDemand(string p0)
		{
			throw new NotImplementedException();
		}
		public void LoadProduct(string p0)
		{
			throw new NotImplementedException();
		}
	}
}
