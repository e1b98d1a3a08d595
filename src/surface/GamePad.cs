namespace surface
{
	// The on-screen pad's settings; mode_ is the keypad style of the system save (ints[15]).
	public class GamePad
	{
		private static GamePad instance_;
		public int mode_;

		public static GamePad GetInstance()
		{
			if (instance_ == null)
			{
				instance_ = new GamePad();
			}
			return instance_;
		}
	}
}
