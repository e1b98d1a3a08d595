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
	public class TextLayout
	{
		public TextLayout()
		{
		}
		public TextLayout(bool p0, bool p1)
		{
		}
		public void SetSize(float p0, float p1)
		{
			throw new NotImplementedException();
		}
		public void SetColor(int p0)
		{
			throw new NotImplementedException();
		}
		public void SetLineSpace(int p0)
		{
			throw new NotImplementedException();
		}
		public void SetText(string p0)
		{
			throw new NotImplementedException();
		}
		public void Flush()
		{
			throw new NotImplementedException();
		}
		public void SetSpeed(int p0)
		{
			throw new NotImplementedException();
		}
		public void SetTextCheckSize(int p0)
		{
			throw new NotImplementedException();
		}
		public int GetHeight()
		{
			throw new NotImplementedException();
		}
		public int GetLineStep()
		{
			throw new NotImplementedException();
		}
		public void Frame()
		{
			throw new NotImplementedException();
		}
		public bool IsEnd()
		{
			throw new NotImplementedException();
		}
		public void Dispose()
		{
			throw new NotImplementedException();
		}
		public void Draw(Graphics p0, int p1, int p2)
		{
			throw new NotImplementedException();
		}
	}
}
