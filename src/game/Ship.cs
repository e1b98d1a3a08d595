using System;
using System.Collections;
using System.Threading;
using java.io;
using java.lang;
using java.util;
using bririlin.common.cfg;
using bririlin.unity.form;
using bririlin.unity.io;
using bririlin.unity.surface;
using bririlin.unity.system;
using bririlin.unity.ui;
using bririlin.unity.util;
using game;
using main;
using form;
using surface;

namespace game
{
	public class Ship
	{
		public Ship(string p0)
		{
		}
		public int type_;
		public int state_;
		public int homeCountry_;
		public int tour_;
		public int tourMode_;
		public int hp_;
		public int hpMax_;
		public int price_;
		public int moveReadyTerminalType_;
		public int visitLength_;
		public int autoCountry_;
		public bool auto_;
		public bool reservedDestory_;
		public string name_;
		public string explain_;
		public Vector passengers_;
		public int[] stocks_;
		public bool IsPassengerShip()
		{
			throw new NotImplementedException();
		}
		public bool IsCargoShip()
		{
			throw new NotImplementedException();
		}
		public bool IsWarShip()
		{
			throw new NotImplementedException();
		}
		public bool IsIdle()
		{
			throw new NotImplementedException();
		}
		public bool CheckPortInside()
		{
			throw new NotImplementedException();
		}
		public int[] GetMapPos()
		{
			throw new NotImplementedException();
		}
		public Ship Clone()
		{
			throw new NotImplementedException();
		}
		public void DepartureConquest(Enemy p0)
		{
			throw new NotImplementedException();
		}
		public void DepartureTour(Country p0)
		{
			throw new NotImplementedException();
		}
		public void RemoveShip()
		{
			throw new NotImplementedException();
		}
		public void MoveToTerminal(int p0)
		{
			throw new NotImplementedException();
		}
	}
}
