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
	public class ChipModel
	{
		public ChipModel(int p0, string p1)
		{
		}
		public int sort_;
		public int price_;
		public bool IsCommodityStore()
		{
			throw new NotImplementedException();
		}
		public bool IsGarbageBox()
		{
			throw new NotImplementedException();
		}
		public bool IsMaterialStore()
		{
			throw new NotImplementedException();
		}
	}
}
