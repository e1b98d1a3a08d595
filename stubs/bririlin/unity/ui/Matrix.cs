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
	public class Matrix
	{
		public static Matrix ScaleTemporary(float p0, float p1, float p2, float p3)
		{
			throw new NotImplementedException();
		}
	}
}
