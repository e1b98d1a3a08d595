using bririlin.unity.util;
using java.lang;
using java.util;
using main;

namespace game
{
	// ships.txt: model id (its row number), name, type (0 cargo, 1 passenger, 2 war), price, hp, upkeep,
	// explanation.
	// state_: 0 idle at a terminal, 1 moving inside the port, 3 leaving, 4 at the home port (map),
	// 5 sailing, 6 visiting a country, 7 hidden.
	public class Ship
	{
		public int modelId_;
		public int type_;
		public int state_;
		public int homeCountry_;
		public int terminal_;
		public int tour_;
		public int tourMode_;
		// The enemy a warship sails out to beat, -1 none.
		public int enemy_ = -1;
		public int hp_, hpMax_;
		public int price_;
		public int upkeep_;
		public int moveReadyTerminalType_;
		public int visitLength_;
		public int autoCountry_;
		public bool auto_;
		public bool reservedDestroy_;
		public string name_;
		public string explain_;
		public Vector passengers_ = new Vector();
		public int[] stocks_;

		public Ship(string row)
		{
			string[] f = StringUtil.Split(row, "\t");
			modelId_ = JInteger.ParseInt(f[0]);
			name_ = f[1];
			type_ = JInteger.ParseInt(f[2]);
			price_ = JInteger.ParseInt(f[3]);
			hp_ = hpMax_ = JInteger.ParseInt(f[4]);
			upkeep_ = JInteger.ParseInt(f[5]);
			explain_ = f[6];
		}
		public bool IsCargoShip()
		{
			return type_ == 0;
		}
		public bool IsPassengerShip()
		{
			return type_ == 1;
		}
		public bool IsWarShip()
		{
			return type_ == 2;
		}
		public bool IsIdle()
		{
			return state_ == 0;
		}
		public bool CheckPortInside()
		{
			return state_ <= 3;
		}
		// {x, y, frame} on the map: the home country at state 4, the visited country at 6, else the port.
		public int[] GetMapPos()
		{
			int country = state_ == 4 ? homeCountry_ : state_ == 6 ? tour_ : 0;
			int[] sp = AppData.GetInstance().resMap_.seb[0].GetSprite(country, 1);
			return new int[] { sp[6], sp[7], 0 };
		}
		public Ship Clone()
		{
			Ship ship = (Ship)MemberwiseClone();
			ship.passengers_ = new Vector();
			ship.stocks_ = new int[AppData.GetInstance().items_.Length];
			return ship;
		}
		public void DepartureConquest(Enemy enemy)
		{
			enemy_ = enemy.id_;
			state_ = 3;
		}
		public void DepartureTour(Country country)
		{
			tour_ = country.id_;
			state_ = 3;
		}
		public void RemoveShip()
		{
			AppData app = AppData.GetInstance();
			for (int i = app.ships_.Size() - 1; i >= 0; i--)
			{
				if (app.ships_.ElementAt(i) == this)
				{
					app.ships_.RemoveElementAt(i);
				}
			}
			Ship[] slot = app.countries_[homeCountry_].shipSlot_;
			for (int i = 0; i < slot.Length; i++)
			{
				if (slot[i] == this)
				{
					slot[i] = null;
				}
			}
		}
		// -1: any terminal. The ship is put there at once.
		public void MoveToTerminal(int terminal)
		{
			terminal_ = terminal;
			state_ = 0;
		}
	}
}
