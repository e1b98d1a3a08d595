using bririlin.unity.util;
using java.lang;

namespace game
{
	// characters.txt: name, resource id (-1: not a human figure).
	public class Character
	{
		public string name_;
		public int resourceId_;

		public Character(string row)
		{
			string[] f = StringUtil.Split(row, "\t");
			name_ = f[0];
			resourceId_ = JInteger.ParseInt(f[1]);
		}
	}
}
