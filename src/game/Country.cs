using bririlin.unity.util;
using java.lang;
using main;

namespace game
{
	// countries.txt: name, population, friendship, route open (1/0), material sold (-1 none), buy price in
	// percent of the item's price.
	public class Country
	{
		public int id_;
		public string name_;
		public int population_;
		public int friendship_;
		public bool isOpenedRoute_;
		public int buyRate_;
		public Ship[] shipSlot_ = new Ship[3];
		public int[] enterpriseLevel_ = new int[3];
		public int[] purchaseNums_ = new int[5];
		public int[] product_;

		public Country(int id, string row)
		{
			string[] f = StringUtil.Split(row, "\t");
			id_ = id;
			name_ = f[0];
			population_ = JInteger.ParseInt(f[1]);
			friendship_ = JInteger.ParseInt(f[2]);
			isOpenedRoute_ = JInteger.ParseInt(f[3]) == 1;
			product_ = new int[AppData.GetInstance().items_.Length];
			int material = JInteger.ParseInt(f[4]);
			if (material >= 0)
			{
				product_[material] = 100;
			}
			buyRate_ = JInteger.ParseInt(f[5]);
		}
		public int GetBuyPrice(int item)
		{
			return AppData.GetInstance().items_[item].price_ * buyRate_ / 100;
		}
		// An enterprise of no ship type empties the slot; one of another ship type gets a new ship.
		public void SetEnterpriseShip(int slot, int enterprise)
		{
			AppData app = AppData.GetInstance();
			Enterprise e = app.enterprise_[enterprise];
			Ship ship = shipSlot_[slot];
			if (e.type_ < 0)
			{
				ship = null;
			}
			else if (ship == null || ship.type_ != e.type_)
			{
				ship = null;
				for (int i = 0; i < app.shipModels_.Length && ship == null; i++)
				{
					if (app.shipModels_[i].type_ == e.type_)
					{
						ship = app.shipModels_[i].Clone();
						ship.homeCountry_ = id_;
						ship.state_ = 4;
					}
				}
			}
			shipSlot_[slot] = ship;
			enterpriseLevel_[slot] = ship == null ? 0 : e.level_;
		}
	}
}
