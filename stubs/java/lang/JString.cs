// Stand-in for the java layer's String constructor: bytes decoded as UTF-8.
namespace java.lang
{
	public static class JString
	{
		public static string New(byte[] bytes)
		{
			return System.Text.Encoding.UTF8.GetString(bytes);
		}
	}
}
