/*
 * Splits one tab-separated row into a title and a text.
 */
using bririlin.unity.util;

namespace game
{
	// tutorial.txt: title, text.
	public class Tutorial
	{
		public string title_, text_;

		public Tutorial(int id, string row)
		{
			string[] f = StringUtil.Split(row, "\t");
			title_ = f[0];
			text_ = f[1];
		}
	}
}
