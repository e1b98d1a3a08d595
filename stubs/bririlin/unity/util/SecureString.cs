// Stand-in for the framework's obfuscated string: here it only holds the value.
namespace bririlin.unity.util
{
	public class SecureString
	{
		private readonly string value_;

		public SecureString(string value)
		{
			value_ = value;
		}
		public static SecureString ValueOf(string value)
		{
			return new SecureString(value);
		}
		public bool EndsWith(string suffix)
		{
			return value_.EndsWith(suffix, System.StringComparison.Ordinal);
		}
		public override string ToString()
		{
			return value_;
		}
		public static string ToString(SecureString ss)
		{
			return ss == null ? null : ss.value_;
		}
	}
}
