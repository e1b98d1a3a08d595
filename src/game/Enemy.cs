using bririlin.unity.ui;
using bririlin.unity.util;
using java.lang;

namespace game
{
	// enemies.txt: name, strength, hp, map position x, y in pixels, action (0 blocks a route), point (the
	// country whose route it blocks).
	public class Enemy
	{
		public int id_;
		public bool exist_ = true;
		// Fixed point with 12 fraction bits.
		public int x_, y_;
		public string name_;
		public int battleState_;
		public int battleDir_;
		public Ship battleShip_;
		public int strength_;
		public int hp_, hpMax_;
		public int action_;
		public int point_;

		public Enemy(int id, string row)
		{
			string[] f = StringUtil.Split(row, "\t");
			id_ = id;
			name_ = f[0];
			strength_ = JInteger.ParseInt(f[1]);
			hp_ = hpMax_ = JInteger.ParseInt(f[2]);
			x_ = JInteger.ParseInt(f[3]) * 4096;
			y_ = JInteger.ParseInt(f[4]) * 4096;
			action_ = JInteger.ParseInt(f[5]);
			point_ = JInteger.ParseInt(f[6]);
		}
		public void Draw(Graphics g, int x, int y)
		{
			g.SetColor(Graphics.GetColorOfRGB(40, 40, 40));
			g.FillRect(x + x_ / 4096 - 3, y + y_ / 4096 - 3, 7, 7);
		}
		public void DrawView(Graphics g, int x, int y, int w, int h)
		{
			g.SetColor(Graphics.GetColorOfRGB(60, 80, 140));
			g.FillRect(x, y, w, h);
		}
	}
}
