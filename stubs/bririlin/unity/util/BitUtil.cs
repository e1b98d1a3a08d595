// Stand-in for the framework's bit helpers.
namespace bririlin.unity.util
{
	public static class BitUtil
	{
		public static bool Check(int value, int mask)
		{
			return (value & mask) != 0;
		}
		public static int On(int value, int bit)
		{
			return value | (1 << bit);
		}
	}
}
