// Stand-in for the framework's font: 12 px per full-width character, 6 per ASCII one.
namespace bririlin.unity.ui
{
	public class Font
	{
		public int StringWidth(string s)
		{
			int width = 0;
			foreach (char c in s)
			{
				width += CharWidth(c);
			}
			return width;
		}

		internal static int CharWidth(char c)
		{
			return c < 128 ? 6 : 12;
		}
	}
}
