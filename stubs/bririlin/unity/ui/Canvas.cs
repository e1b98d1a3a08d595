// Stand-in for the framework's canvas: the key state the host sets each frame, browser and version-up requests.
using System;

namespace bririlin.unity.ui
{
	public class Canvas
	{
		public const int KEY_LEFT = 1 << 16;
		public const int KEY_UP = 1 << 17;
		public const int KEY_RIGHT = 1 << 18;
		public const int KEY_DOWN = 1 << 19;
		public const int KEY_B = 1 << 20;
		public const int KEY_SOFT1 = 1 << 21;
		public const int KEY_SOFT2 = 1 << 22;
		public const int KEY_BACK = 1 << 25;

		private static Canvas instance_;
		private int state_;
		private int pulse_;
		private int repeat_;
		private int repeatInterval_ = 1;
		private int doubleInterval_;
		// Frames each key bit has been held.
		private readonly int[] held_ = new int[32];

		public static Canvas GetInstance()
		{
			if (instance_ == null)
			{
				instance_ = new Canvas();
			}
			return instance_;
		}
		public static void OpenBrowser(string url)
		{
			Console.WriteLine("browser: " + url);
		}
		public static void VersionUp(string url)
		{
			Console.WriteLine("version up");
		}
		// Called by the host once before each frame with the mask of the keys held in it.
		public void SetKeypadState(int keys)
		{
			pulse_ = keys & ~state_;
			repeat_ = pulse_;
			for (int bit = 0; bit < 32; bit++)
			{
				held_[bit] = (keys & (1 << bit)) != 0 ? held_[bit] + 1 : 0;
				if (held_[bit] > 1 && (held_[bit] - 1) % repeatInterval_ == 0)
				{
					repeat_ |= 1 << bit;
				}
			}
			state_ = keys;
		}
		public bool CheckKeyState(int mask)
		{
			return (state_ & mask) != 0;
		}
		public bool CheckKeyRepeat(int mask)
		{
			return (repeat_ & mask) != 0;
		}
		public bool CheckKeyPulse(int mask)
		{
			return (pulse_ & mask) != 0;
		}
		public int GetKeypadState()
		{
			return state_;
		}
		// In frames.
		public void SetKeyRepeatInterval(int frames)
		{
			repeatInterval_ = Math.Max(1, frames);
		}
		public void SetKeyDoubleInterval(int frames)
		{
			doubleInterval_ = frames;
		}
	}
}
