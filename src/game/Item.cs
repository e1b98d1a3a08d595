using bririlin.unity.util;
using java.lang;

namespace game
{
	// commodities.txt: name, type (0 made here, 1 material, 2 demanded only, 3 made and demanded), price,
	// research funds (above 0: found by research), explanation.
	public class Item
	{
		public int id_;
		public int type_;
		public string name_;
		public string explain_;
		public int price_;
		public int researchFunds_;
		// item.txt: the demand in each quarter of the year; product.txt: the materials one unit uses.
		public int[] demand_ = new int[0];
		public int[] materials_ = new int[0];

		public Item(int id, string row)
		{
			string[] f = StringUtil.Split(row, "\t");
			id_ = id;
			name_ = f[0];
			type_ = JInteger.ParseInt(f[1]);
			price_ = JInteger.ParseInt(f[2]);
			researchFunds_ = JInteger.ParseInt(f[3]);
			explain_ = f[4];
		}
		public int GetSalePrice()
		{
			return price_;
		}
		public void LoadDemand(string row)
		{
			demand_ = ToInts(row);
		}
		public void LoadProduct(string row)
		{
			materials_ = ToInts(row);
		}
		private static int[] ToInts(string row)
		{
			string[] f = StringUtil.Split(row, ",");
			int[] v = new int[f.Length];
			for (int i = 0; i < v.Length; i++)
			{
				v[i] = JInteger.ParseInt(f[i]);
			}
			return v;
		}
	}
}
