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

namespace form
{
	public class GameForm : form.MyFormBase
	{
		public GameForm() : base(1)
		{
		}
		public const int VIEW_X = 0;
		public const int VIEW_Y = 0;
		public const int VIEW_W = 0;
		public const int VIEW_H = 0;
		public ResourceManager resPort_;
		public ResourceManager resWorker_;
		public ResourceManager resKairokun_;
		public ResourceManager resBus_;
		public ResourceManager resTrack_;
		public ResourceManager resChip_;
		public ResourceManager resOptChip_;
		public ResourceManager[] resShips_;
		public int buildEffectWait_;
		public bool DestructMode()
		{
			throw new NotImplementedException();
		}
		public bool BuildMode(int p0, bool p1)
		{
			throw new NotImplementedException();
		}
		public void UpdateMapChipInfo()
		{
			throw new NotImplementedException();
		}
	}
}
