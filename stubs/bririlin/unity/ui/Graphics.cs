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
	public class Graphics
	{
		public static int GetColorOfRGB(int p0, int p1, int p2)
		{
			throw new NotImplementedException();
		}
		public static void SetAutoTextLayout(bool p0)
		{
			throw new NotImplementedException();
		}
		public Font GetFont(Font p0)
		{
			throw new NotImplementedException();
		}
		public void ClipRect(int p0, int p1, int p2, int p3, bool p4)
		{
			throw new NotImplementedException();
		}
		public void SetClip(int p0, int p1, int p2, int p3)
		{
			throw new NotImplementedException();
		}
		public void ClearClip()
		{
			throw new NotImplementedException();
		}
		public void PopClip()
		{
			throw new NotImplementedException();
		}
		public void SetColor(int p0)
		{
			throw new NotImplementedException();
		}
		public void FillRect(int p0, int p1, int p2, int p3)
		{
			throw new NotImplementedException();
		}
		public void DrawString(string p0, int p1, int p2)
		{
			throw new NotImplementedException();
		}
		public void SetRenderMode(int p0, int p1, int p2)
		{
			throw new NotImplementedException();
		}
		public void DrawImage(Image p0, int p1, int p2, int p3, int p4, int p5, int p6)
		{
			throw new NotImplementedException();
		}
		public void PushOrigin(int p0, int p1, bool p2)
		{
			throw new NotImplementedException();
		}
		public void PopOrigin()
		{
			throw new NotImplementedException();
		}
		public void PushBlendMode(int p0, int p1, int p2, int p3, int p4)
		{
			throw new NotImplementedException();
		}
		public void PopBlendMode()
		{
			throw new NotImplementedException();
		}
		public void PushMatrix(Matrix p0)
		{
			throw new NotImplementedException();
		}
		public void PopMatrix()
		{
			throw new NotImplementedException();
		}
	}
}
