// Stand-in for the framework's obfuscated int: here it only holds the value.
namespace bririlin.unity.util
{
	public class SecureInt
	{
		private readonly int value_;

		public SecureInt()
		{
		}
		public SecureInt(int value)
		{
			value_ = value;
		}
		public int Get()
		{
			return value_;
		}
	}
}
