// Stand-in for the engine's renderer: draws nothing and records the text each frame draws inside the clip.
using System.Collections.Generic;

namespace bririlin.unity.ui
{
	public class Graphics
	{
		private static readonly Font font_ = new Font();
		// Every DrawString text of the frame, in drawing order (FormManager.DrawAllForms clears it).
		public List<string> strings_ = new List<string>();
		// The number of the frame being drawn, counted by FormManager.DrawAllForms.
		public int frame_;
		// The clip as {y, height}, only its rows count for the text; null = the whole screen.
		private int[] clip_;
		private readonly Stack<int[]> clips_ = new Stack<int[]>();

		public static int GetColorOfRGB(int r, int g, int b)
		{
			return (r << 16) | (g << 8) | b;
		}
		public static void SetAutoTextLayout(bool on)
		{
		}
		public Font GetFont(Font font)
		{
			return font_;
		}
		public void ClipRect(int x, int y, int w, int h, bool push)
		{
			if (push)
			{
				clips_.Push(clip_);
			}
			clip_ = new int[] { y, h };
		}
		public void SetClip(int x, int y, int w, int h)
		{
			clip_ = new int[] { y, h };
		}
		public void ClearClip()
		{
			clip_ = null;
		}
		public void PopClip()
		{
			clip_ = clips_.Count > 0 ? clips_.Pop() : null;
		}
		public void SetColor(int color)
		{
		}
		public void FillRect(int x, int y, int w, int h)
		{
		}
		public void DrawString(string text, int x, int y)
		{
			if (clip_ == null || (y >= clip_[0] && y < clip_[0] + clip_[1]))
			{
				strings_.Add(text);
			}
		}
		public void SetRenderMode(int mode, int alpha, int value)
		{
		}
		public void DrawImage(Image img, int x, int y, int sx, int sy, int w, int h)
		{
		}
		public void PushOrigin(int x, int y, bool relative)
		{
		}
		public void PopOrigin()
		{
		}
		public void PushBlendMode(int mode, int r, int g, int b, int a)
		{
		}
		public void PopBlendMode()
		{
		}
		public void PushMatrix(Matrix m)
		{
		}
		public void PopMatrix()
		{
		}
	}
}
