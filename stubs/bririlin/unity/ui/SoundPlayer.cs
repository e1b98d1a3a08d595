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
	public class SoundPlayer
	{
		public static SoundPlayer GetInstance()
		{
			throw new NotImplementedException();
		}
		public void StopAll()
		{
			throw new NotImplementedException();
		}
		public void SetVolume(int p0, int p1)
		{
			throw new NotImplementedException();
		}
		public void SetMute(int p0, bool p1)
		{
			throw new NotImplementedException();
		}
		public void Play(Sound p0)
		{
			throw new NotImplementedException();
		}
	}
}
