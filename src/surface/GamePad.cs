namespace surface
{
	// The on-screen pad's settings; mode_ 0 is the only mode here.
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
