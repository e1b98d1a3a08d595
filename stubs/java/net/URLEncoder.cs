// Stand-in for the java layer's URLEncoder: UTF-8 percent encoding.
namespace java.net
{
	public static class URLEncoder
	{
		public static string Encode(string s)
		{
			return System.Uri.EscapeDataString(s);
		}
	}
}
