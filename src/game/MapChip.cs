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
	public class MapChip
	{
		public MapChip(int p0, int p1)
		{
		}
		public int fukidashiNo_;
		public int fukidashiTime_;
		public void SetModelId(int p0)
		{
			throw new NotImplementedException();
		}
		public void SetFrame(int p0)
		{
			throw new NotImplementedException();
		}
		public ChipModel GetModel()
		{
			throw new NotImplementedException();
		}
		public int[] GetStocks()
		{
			throw new NotImplementedException();
		}
		public void SetWorkTime(int p0)
		{
			throw new NotImplementedException();
		}
	}
}
