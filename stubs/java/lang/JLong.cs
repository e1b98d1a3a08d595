// Stand-in for the java layer's Long: decimal parsing.
namespace java.lang
{
	public static class JLong
	{
		public static long ParseLong(string s)
		{
			return long.Parse(s, System.Globalization.CultureInfo.InvariantCulture);
		}
	}
}
