using bririlin.unity.util;
using java.lang;

namespace game
{
	// enterprise.txt: name, friendship cost, ship type (-1 none, 0 cargo, 1 passenger), level, explanation.
	public class Enterprise
	{
		public string name_;
		public int friendship_;
		public int type_;
		public int level_;
		public string explain_;

		public Enterprise(string row)
		{
			string[] f = StringUtil.Split(row, "\t");
			name_ = f[0];
			friendship_ = JInteger.ParseInt(f[1]);
			type_ = JInteger.ParseInt(f[2]);
			level_ = JInteger.ParseInt(f[3]);
			explain_ = f[4];
		}
	}
}
