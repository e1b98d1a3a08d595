// Stand-in for the framework's sprite animation: frames of sprites from one seb.inf line; drawing does nothing.
namespace bririlin.unity.ui
{
	public class Seb
	{
		// [frame][sprite] = {n, img, sx, sy, w, h, x, y}
		private readonly int[][][] frames_;
		private int frame_;

		// Frames are separated by '|', sprites by ';', each sprite "img,sx,sy,w,h,x,y".
		public Seb(string line)
		{
			string[] frames = line.Split('|');
			frames_ = new int[frames.Length][][];
			for (int f = 0; f < frames.Length; f++)
			{
				string[] sprites = frames[f].Split(';');
				frames_[f] = new int[sprites.Length][];
				for (int n = 0; n < sprites.Length; n++)
				{
					string[] v = sprites[n].Split(',');
					int[] sp = new int[8];
					sp[0] = n;
					for (int i = 0; i < 7; i++)
					{
						sp[i + 1] = int.Parse(v[i]);
					}
					frames_[f][n] = sp;
				}
			}
		}
		public int[] GetSprite(int frame, int n)
		{
			return frames_[frame][n];
		}
		public int[][] GetSprites(int frame)
		{
			return frames_[frame];
		}
		public void Draw(Graphics g, int x, int y, Image[] img)
		{
		}
		public void Draw(Graphics g, int x, int y, Image[] img, int frame)
		{
		}
		public void DrawFrame(Graphics g, int x, int y, Image[] img, int frame)
		{
		}
		public int GetMaxFrame()
		{
			return frames_.Length;
		}
		public void Frame()
		{
			frame_ = (frame_ + 1) % frames_.Length;
		}
	}
}
