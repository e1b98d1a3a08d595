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

namespace bririlin.common.cfg
{
	public static class Config
	{
		public static bool DEBUG;
		public static bool PRINT;
		public static bool REGIST_ENABLE;
		public static string NUMB_SERVER;
		public static string BRIRILIN_ACOUNT_SERVER;
		public static int PID;
	}
}
