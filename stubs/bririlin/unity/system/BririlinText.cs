// Stand-in for the framework's own translated texts: the text as written.
namespace bririlin.unity.system
{
	public static class BririlinText
	{
		public static string LT(string s)
		{
			return s;
		}
	}
}
