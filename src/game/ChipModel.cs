using bririlin.unity.util;
using java.lang;

namespace game
{
	// chips.txt, one row per chip id: name, kind, price, upkeep, sort.
	// Kinds: 0 ground or terminal part, 1 commodity store, 2 garbage box, 3 material store, 4 facility.
	public class ChipModel
	{
		public string name_;
		public int kind_;
		public int price_;
		public int upkeep_;
		public int sort_;

		public ChipModel(int id, string row)
		{
			string[] f = StringUtil.Split(row, "\t");
			name_ = f[0];
			kind_ = JInteger.ParseInt(f[1]);
			price_ = JInteger.ParseInt(f[2]);
			upkeep_ = JInteger.ParseInt(f[3]);
			sort_ = JInteger.ParseInt(f[4]);
		}
		public bool IsCommodityStore()
		{
			return kind_ == 1;
		}
		public bool IsGarbageBox()
		{
			return kind_ == 2;
		}
		public bool IsMaterialStore()
		{
			return kind_ == 3;
		}
	}
}
