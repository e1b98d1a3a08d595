// Stand-in for the java layer's URLDecoder: UTF-8 form decoding.
namespace java.net
{
	public static class URLDecoder
	{
		public static string Decode(string s)
		{
			return System.Uri.UnescapeDataString(s.Replace('+', ' '));
		}
	}
}
