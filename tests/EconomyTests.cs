/*
 * Economy tests that drive a new game through key presses: trade with countries for ship routes,
 * importing and selling materials, commodity slots and research. Small helpers wrap the menu key
 * sequences, and several tests write fields of h.app_ between presses to reach a case, such as
 * money one short of a price or exactly at it. Money is save_.lngs[0], countries are reached by
 * index into countries_, and the research in progress is save_.ints[5], 9 once the first research
 * starts here and -1 when none is started.
 */
using System.Linq;
using form;
using game;
using main;
using Xunit;

namespace tests
{
	public class EconomyTests
	{
		/// <summary>
		/// Key bits from Harness, shortened so a key sequence fits on one line.
		/// </summary>
		const int L = Harness.LEFT, U = Harness.UP, R = Harness.RIGHT, D = Harness.DOWN, B = Harness.B;
		const int S1 = Harness.SOFT1, BK = Harness.BACK;

		// Boots and starts a new game on the game screen.
		// Pages through a first-time guide spoken by that name.
		static void Skip(Harness h, string speaker)
		{
			// At most five presses, stopping once the speaker's name is gone, so a guide already
			// seen costs no key.
			for (int i = 0; i < 5 && h.Shows(speaker); i++)
			{
				h.Press(B);
			}
		}

		// Main menu → build → terminals (lefts: 2 the cargo terminal, 1 the research terminal), placed at (3,2).
		static void BuildTerminal(Harness h, int lefts)
		{
			// S1 then B opens the build menu; its mascot guide appears only on the first visit,
			// hence Skip.
			h.Keys(S1, B);
			Skip(h, "港口吉祥物");
			for (int i = 0; i < lefts; i++)
			{
				h.Press(L);
			}
			// B picks the terminal, then three rights and two downs move the cursor to (3,2)
			// before B places it.
			h.Keys(B, R, R, R, D, D, B);
		}

		// Main menu → material → the first material's screen (type 19).
		static void OpenMaterial(Harness h)
		{
			// Three downs reach the material entry of the main menu.
			h.Keys(S1, D, D, D, B, B);
			Assert.True(h.Shows("◀木材▶"), h.Screen());
		}

		static void Hold(Harness h, int key, int frames)
		{
			// Holds the key for the given number of frames, then one frame with no key, so the
			// next press starts from released.
			for (int i = 0; i < frames; i++)
			{
				h.Frame(key);
			}
			h.Press(0);
		}

		// The row of that commodity in the commodity select.
		static int Row(Harness h, string name)
		{
			// FindIndex gives -1 when no drawn line holds both the name and the demand tag.
			return h.strings_.FindIndex(s => s.Contains(name) && s.Contains("需求"));
		}

		[Fact]
		public void TradeWithAnOpenRouteCountryPaysFriendshipForAPartnershipAndAnUpgrade()
		{
			using (Harness h = Harness.NewGame())
			{
				// Country 1 starts with 50 friendship: the passenger partnership takes 10 (50 →
				// 40), the upgrade to level 1 takes 20 (40 → 20), and a second upgrade is refused
				// at 20.
				Country forest = h.app_.countries_[1];
				h.Press(Harness.SOFT2);
				// SOFT2 opens the map; the held keys move its cursor onto the country before B
				// opens trade.
				Hold(h, L, 12);
				Hold(h, U, 4);
				h.Keys(B, D, D, B);
				Assert.True(h.Shows("森林国 友好点数 50 P"), h.Screen());
				h.Keys(B, B);
				Assert.True(h.Shows("合作了旅客航线"), h.Screen());
				Assert.Equal(40, forest.friendship_);
				h.Keys(B);
				Assert.True(forest.shipSlot_[0].IsPassengerShip());
				h.Keys(B, B);
				Assert.True(h.Shows("升级为了") && h.Shows("旅客航线Ⅱ"), h.Screen());
				Assert.Equal(20, forest.friendship_);
				h.Keys(B);
				Assert.Equal(1, forest.enterpriseLevel_[0]);
				h.Keys(B, B);
				Assert.True(h.Shows("友好点数不够"), h.Screen());
				Assert.Equal(20, forest.friendship_);
				Assert.Equal(1, forest.enterpriseLevel_[0]);
				h.Keys(B, BK, BK, BK);
				// After backing out, 20 P stays shown and the trade entry is gone.
				Assert.True(h.Shows("20 P") && !h.Shows("[TRADE]"), h.Screen());
			}
		}

		[Fact]
		public void FriendshipEqualToTheCostIsEnoughAndLevelTwoIsTheTop()
		{
			using (Harness h = Harness.NewGame())
			{
				Country stone = h.app_.countries_[2];
				// Friendship set to exactly the partnership cost of 10, which the partnership
				// takes down to 0.
				stone.friendship_ = 10;
				bririlin.unity.ui.FormManager.GetInstance().Push(new SubForm(SubForm.TYPE_TRADE) { country_ = stone });
				h.Keys(R, B, R, B);
				Assert.True(h.Shows("合作了货运航线"), h.Screen());
				Assert.Equal(0, stone.friendship_);
				h.Keys(B);
				Assert.True(stone.shipSlot_[1].IsCargoShip());
				Assert.Null(stone.shipSlot_[0]);
				// After SetEnterpriseShip(1, 6) an upgrade reports the level as full, with
				// enterpriseLevel_[1] at 2.
				stone.SetEnterpriseShip(1, 6);
				h.Keys(B);
				Assert.True(h.Shows("等级已经满了"), h.Screen());
				Assert.Equal(2, stone.enterpriseLevel_[1]);
			}
		}

		[Fact]
		public void MaterialsAreImportedSoldAndSetToAutoImport()
		{
			using (Harness h = Harness.NewGame())
			{
				BuildTerminal(h, 2);
				Assert.True(h.app_.port_.IsExistChip(6));
				long money = h.app_.save_.lngs[0];
				OpenMaterial(h);
				h.Keys(D, B, R, B);
				Assert.True(h.Shows("下单订了木材。"), h.Screen());
				// Two units of wood cost 24, so 12 each; the country's purchase count and
				// save_.ints[15] both record 2.
				Assert.Equal(money - 24, h.app_.save_.lngs[0]);
				Assert.Equal(2, h.app_.countries_[1].purchaseNums_[0]);
				Assert.Equal(2, h.app_.save_.ints[15]);
				h.Keys(B, D, B, R, R, B);
				// Selling 3 of the 20 in stock leaves 17 and adds 30, so 10 each.
				Assert.True(h.Shows("木材出售了3个，"), h.Screen());
				Assert.Equal(17, h.app_.materialStocks_[0]);
				Assert.Equal(money - 24 + 30, h.app_.save_.lngs[0]);
				h.Keys(B, U, U, B, L, D, R, D, L, D, B);
				// The auto-import settings land in the first three materialConfig_ slots as on, 11
				// and 9, matching the text on screen.
				Assert.Equal(new[] { 1, 11, 9 }, h.app_.materialConfig_.Take(3));
				Assert.True(h.Shows("自动进口 开 11/9"), h.Screen());
			}
		}

		[Fact]
		public void AnImportNeedsARouteACargoCentreMoneyAndRoomInTransitAndStaysWithinItsLimit()
		{
			using (Harness h = Harness.NewGame())
			{
				OpenMaterial(h);
				h.Keys(D, B);
				// With no cargo terminal the import is refused before anything else is checked.
				Assert.True(h.Shows("需要货物和集装箱中心。"), h.Screen());
				h.Keys(B, R, R, B);
				Assert.True(h.Shows("和进口国『铁山国』之间"), h.Screen());
				h.Keys(B, L, L);
				// Model 12 at chips_[3][5] meets the cargo requirement; money 11 is then one short
				// of a single unit at 12.
				h.app_.port_.chips_[3][5].SetModelId(12);
				h.app_.save_.lngs[0] = 11;
				h.Keys(B);
				Assert.True(h.Shows("资金不够"), h.Screen());
				h.app_.save_.lngs[0] = 100;
				// 9999 purchases leave no room, so the limit message names 9999; at 9995 the
				// quantity tops out at 4.
				h.app_.countries_[1].purchaseNums_[0] = 9999;
				h.Keys(B, B);
				Assert.True(h.Shows("只能进口9999个"), h.Screen());
				h.app_.countries_[1].purchaseNums_[0] = 9995;
				h.Keys(B, B, L);
				Assert.True(h.Shows("数量 ◀1▶ / 4"), h.Screen());
				// Holding right for 300 frames runs the quantity to its ceiling without passing
				// it.
				Hold(h, R, 300);
				Assert.True(h.Shows("数量 ◀4▶ / 4"), h.Screen());
				h.app_.countries_[1].purchaseNums_[0] = 0;
				h.Keys(BK, B);
				// With purchases back at 0 and money 100, the ceiling is 8 from the money: 8 × 12
				// = 96, leaving the 4 checked below.
				Assert.True(h.Shows("数量 ◀1▶ / 8"), h.Screen());
				Hold(h, R, 300);
				h.Keys(B);
				Assert.Equal(4, h.app_.save_.lngs[0]);
				Assert.Equal(8, h.app_.countries_[1].purchaseNums_[0]);
			}
		}

		[Fact]
		public void ASaleStaysBetweenOneAndTheStockAndNeedsStock()
		{
			using (Harness h = Harness.NewGame())
			{
				OpenMaterial(h);
				h.Keys(D, D, B, L);
				// The sale quantity starts at 1 with the whole stock of 20 as its ceiling.
				Assert.True(h.Shows("数量 ◀1▶ / 20"), h.Screen());
				Hold(h, R, 300);
				Assert.True(h.Shows("数量 ◀20▶ / 20"), h.Screen());
				h.Keys(B);
				Assert.Equal(0, h.app_.materialStocks_[0]);
				// Selling all 20 at 10 adds 200 to the starting 30,000.
				Assert.Equal(30200, h.app_.save_.lngs[0]);
				h.Keys(B, B);
				// With the stock at 0 the sale is refused and money stays 30,200.
				Assert.True(h.Shows("没有可出售的库存"), h.Screen());
				Assert.Equal(30200, h.app_.save_.lngs[0]);
			}
		}

		[Fact]
		public void CommoditySlotsToggleTradeAndChangeAfterAskingToDiscardTheStock()
		{
			using (Harness h = Harness.NewGame())
			{
				h.Keys(S1, D, D, B);
				Skip(h, "秘书小海");
				h.Keys(S1);
				// The flag in commoditySlot_[0][1] reads 0 after S1; changing the commodity later
				// sets it to 1 along with the new id 6.
				Assert.Equal(0, h.app_.commoditySlot_[0][1]);
				h.Keys(B);
				Assert.True(h.Shows("按需求") && h.Shows("[按材料]"), h.Screen());
				h.Keys(D, B);
				// Changing a slot that holds stock first asks to discard its 10 chairs; the slot
				// keeps commodity 5 until the answer.
				Assert.True(h.Shows("木椅废弃10个，"), h.Screen());
				Assert.Equal(5, h.app_.commoditySlot_[0][0]);
				h.Keys(B);
				Assert.Equal(new[] { 6, 1 }, h.app_.commoditySlot_[0]);
				// Confirming puts commodity 6 in the slot and leaves commodity 5's stock at 0.
				Assert.Equal(0, h.app_.GetStock(5));
			}
		}

		[Fact]
		public void CommoditiesSortThreeWaysAndOnlyAStockedSlotAsks()
		{
			using (Harness h = Harness.NewGame())
			{
				h.Keys(S1, D, D, B);
				Skip(h, "秘书小海");
				// Expected top-to-bottom order under each of the three sorts, with the label of
				// the next sort shown on screen.
				string[][] orders = {
					new[] { "咖啡", "布衣", "木椅", "石砖" }, new[] { "木椅", "石砖", "布衣", "咖啡" }, new[] { "布衣", "咖啡", "木椅", "石砖" } };
				string[] next = { "[按材料]", "[按价格]", "[按需求]" };
				h.Keys(B);
				for (int sort = 0; sort < 3; sort++)
				{
					int[] at = orders[sort].Select(n => Row(h, n)).ToArray();
					// Zip pairs each row with the next, so every pair must rise for the order to
					// hold.
					Assert.True(at.Zip(at.Skip(1), (a, b) => a < b).All(x => x) && h.Shows(next[sort]), h.Screen());
					h.Keys(S1);
				}
				h.Keys(D, B);
				Assert.True(h.Shows("更换商品。"), h.Screen());
				// Answering no keeps commodity 5 and its 10 in stock.
				h.Keys(R, B);
				Assert.Equal(5, h.app_.commoditySlot_[0][0]);
				Assert.Equal(10, h.app_.GetStock(5));
				h.Keys(BK, D, B, B);
				Assert.False(h.Shows("更换商品。"), h.Screen());
				// Slot 1 holds no stock, so it changes to 7 without asking.
				Assert.Equal(new[] { 7, 1 }, h.app_.commoditySlot_[1]);
				Assert.Equal(10, h.app_.GetStock(5));
			}
		}

		[Fact]
		public void ResearchNeedsALaboratoryThenStartsOncePaidAndShowsItsProgress()
		{
			using (Harness h = Harness.NewGame())
			{
				h.Keys(S1, D, B, U, B);
				// Research is refused until a laboratory exists.
				Assert.True(h.Shows("请先建造研究所"), h.Screen());
				h.Keys(B, BK, BK);
				BuildTerminal(h, 1);
				// The research terminal costs 8,000, taking 30,000 down to 22,000.
				Assert.Equal(22000, h.app_.save_.lngs[0]);
				MapChip lab = (MapChip)h.app_.port_.GetLaboratories().ElementAt(0);
				// workTime_ starts at 7 so its reset to 0 when research starts can be seen.
				lab.SetWorkTime(7);
				h.Keys(S1, D, B, U, B, B);
				Assert.True(h.Shows("铁锅以"), h.Screen());
				h.Keys(B);
				Assert.True(h.Shows("研究所通讯"), h.Screen());
				Skip(h, "研究所通讯");
				Assert.Equal(9, h.app_.save_.ints[5]);
				// Starting research costs 500 and sets save_.ints[5] to 9.
				Assert.Equal(21500, h.app_.save_.lngs[0]);
				Assert.Equal(0, lab.workTime_);
				Assert.Equal(20, lab.fukidashiTime_);
				h.Keys(S1, D, B, U, B);
				Assert.True(h.Shows("铁锅的研究") && h.Shows("现在进行到0%了。"), h.Screen());
				h.Keys(B, D, B);
				Assert.True(h.Shows("研究 铁锅 0%"), h.Screen());
				h.Keys(B);
				// The laboratory's running cost shows as 40G; the ships tab totals 0G.
				Assert.True(h.Shows("研究所 ×1 40G"), h.Screen());
				h.Keys(R);
				Assert.True(h.Shows("◀船舶▶") && h.Shows("合计 0G"), h.Screen());
			}
		}

		[Fact]
		public void ResearchIsRefusedWithNothingLeftOrTooLittleMoneyAndNoLeavesItUnstarted()
		{
			using (Harness h = Harness.NewGame())
			{
				// Model 29 at chips_[3][5] gives a laboratory; with items 9 to 11 found, no
				// research is left to start.
				h.app_.port_.chips_[3][5].SetModelId(29);
				h.app_.findItems_[9] = h.app_.findItems_[10] = h.app_.findItems_[11] = true;
				h.Keys(S1, D, B, U, B);
				Assert.True(h.Shows("没有可进行的研究"), h.Screen());
				h.app_.findItems_[9] = false;
				// 499 is one short of the 500 cost; at exactly 500, answering no leaves research
				// at -1 and money at 500.
				h.app_.save_.lngs[0] = 499;
				h.Keys(B, B, B);
				Assert.True(h.Shows("资金不够"), h.Screen());
				h.app_.save_.lngs[0] = 500;
				h.Keys(B, B, R, B);
				Assert.Equal(-1, h.app_.save_.ints[5]);
				Assert.Equal(500, h.app_.save_.lngs[0]);
			}
		}
	}
}
