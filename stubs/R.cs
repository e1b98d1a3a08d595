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
				public static int[] GetSprite(int frame, int index)
				{
					throw new System.NotImplementedException();
				}

				public static void Draw(Graphics g, int x, int y)
				{
					throw new System.NotImplementedException();
				}
			}
		}
	}
}
