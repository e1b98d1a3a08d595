using System.Collections.Generic;
using bririlin.unity.surface;
using bririlin.unity.ui;

namespace surface
{
	// The game's screen: its size and the touch rectangles registered while a frame is drawn.
	public class GameView
	{
		private class Touch
		{
			public int id_, x_, y_, w_, h_, value_;
		}

		private static GameView instance_;
		private readonly List<Touch> touches_ = new List<Touch>();
		// The Graphics.frame_ that touches_ was registered in.
		private int frame_ = -1;

		public static GameView GetInstance()
		{
			if (instance_ == null)
			{
				instance_ = new GameView();
			}
			return instance_;
		}
		// Taps are instantaneous here, so no rectangle is ever held.
		public bool CheckTouch(int id, int value)
		{
			return false;
		}
		public static void AddTouch(Graphics g, int id, int x, int y, int w, int h, int value)
		{
			GameView view = GetInstance();
			if (view.frame_ != g.frame_)
			{
				view.touches_.Clear();
				view.frame_ = g.frame_;
			}
			view.touches_.Add(new Touch { id_ = id, x_ = x, y_ = y, w_ = w, h_ = h, value_ = value });
		}
		public int GetGameHeight()
		{
			return 320;
		}
		// Hands a tap on the last drawn frame's topmost rectangle holding the point to the ranking button.
		public void Tap(int x, int y)
		{
			if (frame_ != FormManager.GetInstance().graphics_.frame_)
			{
				return;
			}
			for (int i = touches_.Count - 1; i >= 0; i--)
			{
				Touch t = touches_[i];
				if (x >= t.x_ && x < t.x_ + t.w_ && y >= t.y_ && y < t.y_ + t.h_)
				{
					TouchEvent e = new TouchEvent { component = new TouchComponent { id = t.id_, value = t.value_ }, type = 1 };
					system.form.RankingForm.OnTouchEvent(e);
					return;
				}
			}
		}
	}
}
