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
	public class Canvas
	{
		public const int KEY_LEFT = 0;
		public const int KEY_UP = 0;
		public const int KEY_RIGHT = 0;
		public const int KEY_DOWN = 0;
		public const int KEY_B = 0;
		public static Canvas GetInstance()
		{
			throw new NotImplementedException();
		}
		public static void OpenBrowser(string p0)
		{
			throw new NotImplementedException();
		}
		public static void VersionUp(string p0)
		{
			throw new NotImplementedException();
		}
		public bool CheckKeyState(int p0)
		{
			throw new NotImplementedException();
		}
		public bool CheckKeyRepeat(int p0)
		{
			throw new NotImplementedException();
		}
		public bool CheckKeyPulse(int p0)
		{
			throw new NotImplementedException();
		}
		public int GetKeypadState()
		{
			throw new NotImplementedException();
		}
		public void SetKeyRepeatInterval(int p0)
		{
			throw new NotImplementedException();
		}
		public void SetKeyDoubleInterval(int p0)
		{
			throw new NotImplementedException();
		}
	}
}
