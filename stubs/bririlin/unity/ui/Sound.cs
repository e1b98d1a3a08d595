// Stand-in for the framework's sound: silent.
namespace bririlin.unity.ui
{
	public class Sound
	{
		public void SetLoop(int loop)
		{
		}
		public void SetSoundType(int type)
		{
		}
	}
}
