/*
 * Plays a new game through its menus and map mode, pressing keys frame by frame, to cover buying,
 * naming, sending out and discarding ships, and map-object selection. Ships are put straight into
 * country 0's slots and the global ship list, as a purchase does, so the tests can skip the buying
 * flow. Port chips are rewritten to a given model to make a facility-dependent step go ahead, and
 * AppData fields are set or read directly to build a case or check its result. The tests assert on
 * both the drawn strings and AppData state.
 */
using System.Linq;
using game;
using main;
using panel;
using Xunit;

namespace tests
{
	public class ShipMapTests
	{
		private const int B = Harness.B, UP = Harness.UP, DOWN = Harness.DOWN, LEFT = Harness.LEFT, RIGHT = Harness.RIGHT;

		// Main menu → INFO → SHIP: the slot list (type 27).
		private static void OpenSlots(Harness h)
		{
			h.Press(Harness.SOFT1);
			h.Press(DOWN);
			h.Press(B);
			h.Press(DOWN);
			h.Press(B);
			Assert.True(h.Shows("（空）") || h.Shows("待机中"), h.Screen());
		}

		// A ship put in a slot as the slot form puts a bought one.
		private static Ship Give(Harness h, int model, int slot)
		{
			// Placing the ship in the slot, setting its home country, sending it to terminal -1
			// and adding it to ships_ together match what the buying test checks after a real
			// purchase.
			Ship ship = h.app_.shipModels_[model].Clone();
			h.app_.countries_[0].shipSlot_[slot] = ship;
			ship.homeCountry_ = 0;
			ship.MoveToTerminal(-1);
			h.app_.ships_.AddElement(ship);
			return ship;
		}

		private static object[] All(java.util.Vector v)
		{
			// Copies the vector into an array so LINQ and Contains can be used on it.
			return Enumerable.Range(0, v.Size()).Select(v.ElementAt).ToArray();
		}

		/// <summary>
		/// After the held frames, a single frame with no key releases the key, so a later Press is
		/// not merged with the hold.
		/// </summary>
		private static void Hold(Harness h, int keys, int frames)
		{
			for (int i = 0; i < frames; i++)
			{
				h.Frame(keys);
			}
			h.Frame();
		}

		[Fact]
		public void ABoughtShipFillsItsSlotAndItsScreenSendsItOnATourOnlyWithAPassengerCentre()
		{
			using (Harness h = Harness.NewGame())
			{
				OpenSlots(h);
				h.Press(B);
				Assert.True(h.Shows("海鸥 旅客船") && h.Shows("1/3"), h.Screen());
				h.Press(B);
				Assert.True(MainPanel.IsOpen());
				// The naming panel is printed to the console with the default name. Answer gives
				// the new name, and an empty Press lets the form pick it up.
				Assert.Contains("panel: 船的名字 | 海鸥1", h.out_.ToString());
				MainPanel.Answer("小鸥");
				h.Press(0);
				Assert.True(h.Shows("小鸥。"), h.Screen());
				Assert.Equal(27000, h.app_.save_.lngs[0]);
				h.Press(B);
				Ship ship = h.app_.countries_[0].shipSlot_[0];
				Assert.Equal("小鸥", ship.name_);
				Assert.True(ship.IsIdle() && ship.homeCountry_ == 0 && All(h.app_.ships_).Contains(ship));
				Assert.True(h.Shows("小鸥 旅客船 待机中"), h.Screen());

				h.Press(B);
				h.Press(DOWN);
				h.Press(B);
				Assert.True(h.Shows("需要有旅客中心"), h.Screen());
				h.Press(B);
				// With chip (4,5) set to model 26, the same selection lists destinations instead
				// of the refusal. Only 森林国 is offered, not 铁山国.
				h.app_.port_.chips_[4][5].modelId_ = 26;
				h.Press(B);
				Assert.True(h.Shows("森林国") && !h.Shows("铁山国"), h.Screen());
				h.Press(DOWN);
				h.Press(B);
				Assert.True(h.Shows("石之国观光的募集"), h.Screen());
				Assert.True(ship.tourMode_ == 1 && ship.tour_ == 2);
			}
		}

		[Fact]
		public void AWarshipsPatrolPicksAnEnemyOnTheMap()
		{
			using (Harness h = Harness.NewGame())
			{
				Ship ship = Give(h, 2, 0);
				OpenSlots(h);
				h.Press(B);
				h.Press(DOWN);
				h.Press(B);
				Assert.True(h.Shows("请选择要消灭的海盗"), h.Screen());
				// Ten frames of RIGHT move the map cursor onto the ghost ship; in map mode the
				// same hold ends at x = 170.
				Hold(h, RIGHT, 10);
				Assert.True(h.Shows("幽灵船"), h.Screen());
				h.Press(B);
				Assert.True(h.Shows("为消灭幽灵船"), h.Screen());
				h.Press(B);
				Assert.True(h.Shows("做好了离港准备"), h.Screen());
				Assert.True(ship.enemy_ == 1 && !ship.IsIdle());
			}
		}

		[Fact]
		public void TheShipMenusTourReachesTheShip()
		{
			using (Harness h = Harness.NewGame())
			{
				Ship ship = Give(h, 1, 0);
				h.app_.port_.chips_[4][5].modelId_ = 26;
				for (int i = 0; i < 6; i++)
				{
					h.Press(DOWN);
				}
				h.Press(B);
				Assert.True(h.Shows("[DESTROY]"), h.Screen());
				h.Press(DOWN);
				h.Press(B);
				h.Press(B);
				Assert.True(h.Shows("森林国观光的募集"), h.Screen());
				Assert.True(ship.tourMode_ == 1 && ship.tour_ == 1);
			}
		}

		[Fact]
		public void MapModeShowsACountryAndAnEnemyAndOpensTheMapMenuForEach()
		{
			using (Harness h = Harness.NewGame())
			{
				h.Press(Harness.SOFT2);
				Hold(h, RIGHT, 10);
				Assert.Equal(170, h.app_.mapModeCursorX_);
				Assert.True(h.Shows("幽灵船") && h.Shows("强度"), h.Screen());
				h.Press(B);
				Assert.True(h.Shows("[BATTLE]"), h.Screen());
				h.Press(Harness.BACK);
				Hold(h, LEFT, 22);
				Hold(h, UP, 4);
				Assert.True(h.Shows("森林国") && h.Shows("木材出售中") && h.Shows("50 P") && h.Shows("事业"), h.Screen());
				h.Press(B);
				Assert.True(h.Shows("[IMPORT]") && h.Shows("[TRADE]") && !h.Shows("[BATTLE]"), h.Screen());
			}
		}

		[Fact]
		public void TheNearestObjectWithinTwentyPixelsIsSelectedAndACountryWinsATie()
		{
			using (Harness h = Harness.NewGame())
			{
				AppData a = h.app_;
				// Country 0 lies at (120,110) on the map, (120,130) on the screen.
				Assert.Equal(new[] { 0, 0 }, a.GetMapObject(120, 149));
				Assert.Null(a.GetMapObject(120, 150));
				// Enemy positions are fixed point scaled by 4096; this puts enemy 0 at map
				// (60,60). At equal distance country 1 wins, and only with the enemy-only flags
				// does enemy 1 answer.
				a.enemies_[0].x_ = 60 * 4096;
				a.enemies_[0].y_ = 60 * 4096;
				Assert.Equal(new[] { 0, 1 }, a.GetMapObject(60, 85));
				Assert.Equal(new[] { 1, 0 }, a.GetMapObject(60, 85, true, false));
				// Moved 2 px closer, the enemy is now nearer than the country and wins.
				a.enemies_[0].y_ = 62 * 4096;
				Assert.Equal(new[] { 1, 0 }, a.GetMapObject(60, 85));
				// A removed enemy is skipped, so the country is picked again and an enemy-only
				// query finds nothing.
				a.enemies_[0].exist_ = false;
				Assert.Equal(new[] { 0, 1 }, a.GetMapObject(60, 85));
				Assert.Null(a.GetMapObject(60, 85, true, false));
			}
		}

		[Fact]
		public void TheCountryPanelsFiguresFollowItsEnterprisesVisitorsAndWorkers()
		{
			using (Harness h = Harness.NewGame())
			{
				AppData a = h.app_;
				Country c = a.countries_[1];
				c.SetEnterpriseShip(0, 3);
				c.SetEnterpriseShip(1, 5);
				Ship visitor = Give(h, 1, 0);
				visitor.state_ = 6;
				visitor.tour_ = 1;
				for (int i = 0; i < 10; i++)
				{
					visitor.passengers_.AddElement(new Human { resourceId_ = 9 });
				}
				// Selecting country 1 builds its panel figures from the enterprise ships and the
				// touring ship: ten figures in all, of which only two come from the ten passengers
				// with resource 9.
				a.SelectMapObject(new[] { 0, 1 });
				int[][] objs = All(a.mapModeCountryObjects_).Cast<int[]>().ToArray();
				Assert.Equal(10, objs.Count(o => o[0] >= 0));
				Assert.Equal(2, objs.Count(o => o[0] == 9));
				Assert.Equal(4, objs.Count(o => o[0] == 5));
				Assert.Equal(2, objs.Count(o => o[0] == -100));
				Assert.Equal(1, objs.Count(o => o[0] == -101));

				for (int i = 0; i < 10; i++)
				{
					// Ten port workers give country 0 two figures, both with value 7.
					a.port_.workers_.AddElement(new Human());
				}
				a.SelectMapObject(new[] { 0, 0 });
				Assert.Equal(new[] { 7, 7 }, All(a.mapModeCountryObjects_).Cast<int[]>().Select(o => o[0]).ToArray());
				// One figure on the panel is marked to walk off, the other, off it, is dropped.
				((int[])a.mapModeCountryObjects_.ElementAt(0))[1] = 50;
				a.UpdateCountryObjects();
				// After the update the list holds three entries, and only the first has field 5
				// set to 1.
				Assert.Equal(new[] { 1, 0, 0 }, All(a.mapModeCountryObjects_).Cast<int[]>().Select(o => o[5]).ToArray());
			}
		}

		[Fact]
		public void DeparturesFromTheMapMenuNeedAnIdleShipAndItsFacility()
		{
			using (Harness h = Harness.NewGame())
			{
				AppData a = h.app_;
				a.sysSave_.ints[16] |= 1 << 12;
				h.Press(Harness.SOFT2);
				Hold(h, RIGHT, 10);
				h.Press(B);
				h.Press(B);
				Assert.True(h.Shows("没有待机中的战斗舰") && h.Shows("船要在菜单的船舶中购买"), h.Screen());
				h.Press(B);
				Ship war = Give(h, 2, 0);
				h.Press(B);
				// With an idle warship the next refusal asks for a military port; chip (4,5) at
				// model 14 makes the ship list appear.
				Assert.True(h.Shows("请先建造军港"), h.Screen());
				h.Press(B);
				a.port_.chips_[4][5].modelId_ = 14;
				h.Press(B);
				Assert.True(h.Shows("护卫舰 战斗舰 待机中"), h.Screen());
				h.Press(B);
				Assert.True(h.Shows("做好了离港准备") && war.enemy_ == 1, h.Screen());
				h.Press(B);

				Ship tourer = Give(h, 1, 1);
				Hold(h, LEFT, 10);
				Hold(h, UP, 10);
				Assert.True(h.Shows("橡胶岛"), h.Screen());
				h.Press(B);
				h.Press(DOWN);
				h.Press(B);
				Assert.True(h.Shows("请先建造旅客中心"), h.Screen());
				h.Press(B);
				a.port_.chips_[4][6].modelId_ = 26;
				h.Press(B);
				// Only the idle passenger ship is listed, because the warship has already left,
				// and picking it sets tour 5.
				Assert.True(h.Shows("海鸥 旅客船 待机中") && !h.Shows("护卫舰"), h.Screen());
				h.Press(B);
				Assert.True(h.Shows("做好了离港准备") && tourer.tour_ == 5 && !tourer.IsIdle(), h.Screen());
			}
		}

		[Fact]
		public void DiscardingRemovesAnIdleShipAndOnlyFreesTheSlotOfABusyOne()
		{
			using (Harness h = Harness.NewGame())
			{
				AppData a = h.app_;
				Ship idle = Give(h, 1, 0);
				Ship busy = Give(h, 2, 1);
				// State 3 makes this ship busy, so discarding it only empties the slot.
				busy.state_ = 3;
				OpenSlots(h);
				foreach (Ship ship in new[] { idle, busy })
				{
					h.Press(B);
					h.Press(DOWN);
					h.Press(DOWN);
					h.Press(B);
					Assert.True(h.Shows("放弃" + ship.name_), h.Screen());
					h.Press(B);
					Assert.True(h.Shows("放弃了" + ship.name_), h.Screen());
					h.Press(B);
					// B and DOWN move the slot cursor to the next slot, ready for the second ship.
					h.Press(DOWN);
				}
				Assert.True(a.countries_[0].shipSlot_.All(s => s == null));
				Assert.DoesNotContain(idle, All(a.ships_));
				// The busy ship stays in the list, marked for destruction with hp at 1.
				Assert.True(All(a.ships_).Contains(busy) && busy.reservedDestroy_ && busy.hp_ == 1);
			}
		}

		[Fact]
		public void BuyingIsRefusedWithTooLittleMoneyOrNothingFound()
		{
			using (Harness h = Harness.NewGame())
			{
				AppData a = h.app_;
				// At 2999 the purchase is refused before the naming panel opens, and the money is
				// left unchanged.
				a.save_.lngs[0] = 2999;
				OpenSlots(h);
				h.Press(B);
				h.Press(B);
				Assert.True(h.Shows("资金不够"), h.Screen());
				Assert.False(MainPanel.IsOpen());
				Assert.Equal(2999, a.save_.lngs[0]);
				h.Press(B);
				h.Press(Harness.BACK);
				// With only the first entry found, the list shows passenger ships to buy and no
				// warships.
				for (int i = 0; i < a.findShips_.Length; i++)
				{
					a.findShips_[i] = i == 0;
				}
				h.Press(B);
				Assert.True(h.Shows("可购买的旅客船") && h.Shows("还没有战斗舰"), h.Screen());
				Assert.Null(a.countries_[0].shipSlot_[0]);
			}
		}
	}
}
