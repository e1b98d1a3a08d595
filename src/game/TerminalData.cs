using bririlin.unity.util;
using java.lang;

namespace game
{
	// terminals.txt: name, price. The map of terminal N is terminalN.txt.
	public class TerminalData
	{
		public string name_;
		public int price_;

		public TerminalData(int id, string row)
		{
			string[] f = StringUtil.Split(row, "\t");
			name_ = f[0];
			price_ = JInteger.ParseInt(f[1]);
		}
	}
}
