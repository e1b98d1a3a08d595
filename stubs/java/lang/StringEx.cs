// Stand-in for the java layer's String.length().
namespace java.lang
{
	public static class StringEx
	{
		public static int Length(string s)
		{
			return s.Length;
		}
	}
}
