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
	public class Country
	{
		public Country(int p0, string p1)
		{
		}
		public int id_;
		public string name_;
		public int population_;
		public int friendship_;
		public bool isOpenedRoute_;
		public Ship[] shipSlot_;
		public int[] enterpriseLevel_;
		public int[] purchaseNums_;
		public int[] product_;
		public int GetBuyPrice(int p0)
		{
			throw new NotImplementedException();
		}
		public void SetEnterpriseShip(int p0, int p1)
		{
			throw new NotImplementedException();
		}
	}
}
