// Stand-in for the framework's generated resource table: the ranking button sprite.
using bririlin.unity.ui;

namespace R
{
	public static class Library
	{
		public static class Kairolib
		{
			public static class Ranking
			{
				// {index, image, sx, sy, width, height, x offset, y offset}
				public static int[] GetSprite(int frame, int index)
				{
					return new int[] { index, 0, 0, 0, 200, 80, 0, 0 };
				}

				public static void Draw(Graphics g, int x, int y)
				{
					g.DrawString("排行榜", x, y);
				}
			}
		}
	}
}
