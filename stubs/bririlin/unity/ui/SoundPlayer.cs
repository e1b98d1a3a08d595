// Stand-in for the framework's sound player: keeps volume and mute per channel (0 BGM, 1 SE), plays nothing.
namespace bririlin.unity.ui
{
	public class SoundPlayer
	{
		private static SoundPlayer instance_;
		public readonly int[] volume_ = { 255, 255 };
		public readonly bool[] mute_ = new bool[2];

		public static SoundPlayer GetInstance()
		{
			if (instance_ == null)
			{
				instance_ = new SoundPlayer();
			}
			return instance_;
		}
		public void StopAll()
		{
		}
		public void SetVolume(int channel, int volume)
		{
			volume_[channel] = volume;
		}
		public void SetMute(int channel, bool mute)
		{
			mute_[channel] = mute;
		}
		public void Play(Sound sound)
		{
		}
	}
}
