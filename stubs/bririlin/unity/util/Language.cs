// Stand-in for the framework's translation table: the text is already in the one language.
namespace bririlin.unity.util
{
	public static class Language
	{
		// Fills <0>, <1>... with the tab-separated fields of arg's text.
		public static string LT(string format, object arg)
		{
			return StringUtil.Replace(format, arg == null ? string.Empty : arg.ToString());
		}
		public static string GetLanguageCode()
		{
			return "zh";
		}
		public static bool Japanese()
		{
			return false;
		}
	}
}
