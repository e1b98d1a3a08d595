/*
 * Game-screen tests covering the title's save menu, the main menu and its screens, building and
 * demolishing, saving and loading, settings and the build grid. The local NewGame marks every
 * first-time guide as seen so presses reach the menus directly, and Type() reads the type of the
 * top SubForm, or -1 when the top form is another kind. Tests of persistence close one Harness and
 * open a second on the same save folder, and SaveOne prepares such a folder holding a chosen money
 * value and model 42 at chips_[1][3].
 */
using bririlin.unity.ui;
using form;
using game;
using main;
using Xunit;
using static tests.Harness;

namespace tests
{
	public class GameScreenTests
	{
		// A new game from the title, with the first-time guides marked as run so that keys reach the menus.
		// A new game with every first-time guide already seen.
		static Harness NewGame(string save = null)
		{
			Harness h = Harness.NewGame(save);
			// Guide ids 0 to 31 are bits of ints[16] and ids from 32 on bits of ints[17]; -1 sets
			// every bit.
			h.app_.sysSave_.ints[16] = h.app_.sysSave_.ints[17] = -1;
			return h;
		}

		static int Type()
		{
			SubForm f = FormManager.GetInstance().GetTopForm() as SubForm;
			// The as cast yields null for the game screen or any other form that isn't a SubForm,
			// hence -1.
			return f == null ? -1 : f.type_;
		}

		// Main menu → build select (type 6).
		static void OpenGrid(Harness h)
		{
			h.Keys(SOFT1, B);
			Assert.Equal(SubForm.TYPE_BUILD_SELECT, Type());
		}

		// Main menu → system menu (type 3), its cursor moved down n entries.
		static void SystemMenu(Harness h, int n)
		{
			h.Keys(SOFT1, UP, B);
			Assert.Equal(SubForm.TYPE_SYSTEM_MENU, Type());
			for (int i = 0; i < n; i++)
			{
				h.Press(DOWN);
			}
		}

		static string SaveOne(long money)
		{
			using (Harness h = NewGame())
			{
				h.app_.save_.lngs[0] = money;
				// chips_ is indexed [row][column], so this is the chip GetChip(3, 1) returns.
				h.app_.port_.chips_[1][3].SetModelId(42);
				h.app_.SaveGame();
				return h.save_;
			}
		}

		[Fact]
		public void TitleStartsANewGameAndOverASaveOffersTheSaveMenu()
		{
			string save = SaveOne(5);
			using (Harness h = new Harness(true, save).Boot())
			{
				h.Press(B);
				Assert.Equal(SubForm.TYPE_SAVE_MENU, Type());
				Assert.True(h.Shows("▶[CONTINUE]") && h.Shows("[NEWGAME]") && h.Shows("[DELETE]"), h.Screen());
				h.Keys(DOWN, B);
				// NEWGAME over a save asks before overwriting it; left then B answers yes.
				Assert.True(h.Shows("覆盖当前存档"), h.Screen());
				h.Keys(LEFT, B);
				Assert.Same(h.app_.frmGame_, FormManager.GetInstance().GetTopForm());
				Assert.True(h.Shows("30,000 G") && h.Shows("第1年1月1日"), h.Screen());
				// The new game drops the saved money and the chip at (3,1).
				Assert.True(h.app_.port_.GetChip(3, 1).IsEmpty());
			}
		}

		[Fact]
		public void GameScreenOpensItsMenusInfoMapShipMenuAndScoreScreen()
		{
			using (Harness h = NewGame())
			{
				AppData a = h.app_;
				Assert.True(h.Shows("30,000 G") && h.Shows("第1年1月1日"), h.Screen());
				h.Press(SOFT1);
				Assert.Equal(SubForm.TYPE_MAIN_MENU, Type());
				Assert.True(h.Shows("▶[BUILD]"), h.Screen());
				h.Press(BACK);
				h.Press(B);
				Assert.Equal(SubForm.TYPE_BUILD_INFO, Type());
				Assert.True(h.Shows("库存 10个"), h.Screen());
				h.Press(B);
				Assert.Equal(SubForm.TYPE_STOCK_LIST, Type());
				Assert.True(h.Shows("▶木椅 10个"), h.Screen());
				h.Keys(BACK, BACK, SOFT2);
				// SOFT2 opens the map and relabels the right soft key until BACK closes it.
				Assert.Equal("返回", a.frmGame_.softLabel_[1]);
				h.Press(BACK);
				Assert.Equal("地图", a.frmGame_.softLabel_[1]);
				Ship ship = a.shipModels_[1].Clone();
				ship.name_ = "海鸥1";
				// The ship goes into both country 0's slot and ships_ so the ship menu has one to
				// list.
				a.countries_[0].shipSlot_[0] = ship;
				a.ships_.AddElement(ship);
				h.Keys(DOWN, DOWN, DOWN, DOWN, DOWN, DOWN, B);
				Assert.Equal(SubForm.TYPE_SHIP_MENU, Type());
				Assert.True(h.Shows("海鸥1"), h.Screen());
				h.Press(BACK);
				a.save_.ints[0] = GameForm.GAME_DAYS - 1;
				// One day before the end, a full day of frames reaches the last day and opens the
				// score screen.
				h.Press(0, GameForm.FRAMES_PER_DAY);
				Assert.Equal(SubForm.TYPE_CLEARPOINT, Type());
			}
		}

		[Fact]
		public void BuildingPlacesAndTakesThePriceRefusesWithoutMoneyAndDemolishes()
		{
			using (Harness h = NewGame())
			{
				AppData a = h.app_;
				OpenGrid(h);
				h.Keys(RIGHT, B);
				Assert.True(h.Shows("建设模式 杂货店"), h.Screen());
				h.Press(B);
				// The starting cursor spot can't be built on; the message clears within 60 frames.
				Assert.True(h.Shows("这里不能建设") && h.Shows("[返回]"), h.Screen());
				h.Press(0, 60);
				Assert.False(h.Shows("这里不能建设"), h.Screen());
				h.Keys(RIGHT, RIGHT, RIGHT, DOWN, B);
				// The clothing shop costs 650, placed one column right of the refused spot and one
				// row down.
				Assert.Equal(30000 - 650, a.save_.lngs[0]);
				Assert.True(a.port_.IsExistChip(42));
				Assert.True(h.Shows("29,350 G") && h.Shows("服装店"), h.Screen());
				OpenGrid(h);
				// Eighteen downs reach demolish, and B twice removes the shop under the cursor.
				for (int i = 0; i < 18; i++)
				{
					h.Press(DOWN);
				}
				h.Keys(B, B);
				Assert.False(a.port_.IsExistChip(42));
				// With 100 left, the first entry at 600 is refused and money stays at 100.
				a.save_.lngs[0] = 100;
				OpenGrid(h);
				h.Press(B);
				Assert.Equal(SubForm.TYPE_DIALOG, Type());
				Assert.True(h.Shows("资金不够"), h.Screen());
				Assert.Equal(100, a.save_.lngs[0]);
			}
		}

		[Fact]
		public void SaveShowsItsMessageAndContinueRestoresTheGame()
		{
			string save;
			using (Harness h = NewGame())
			{
				save = h.save_;
				h.app_.save_.lngs[0] = 12345;
				h.app_.port_.chips_[1][3].SetModelId(42);
				// S1 on the main menu saves at once; the system menu's first entry saves as well.
				h.Keys(SOFT1, SOFT1);
				Assert.Equal(SubForm.TYPE_SAVE, Type());
				Assert.True(h.Shows("游戏保存完毕"), h.Screen());
				h.Press(B);
				Assert.Equal(SubForm.TYPE_MAIN_MENU, Type());
				h.Press(BACK);
				// The second save writes 777, which is what Continue shows after the restart.
				h.app_.save_.lngs[0] = 777;
				SystemMenu(h, 0);
				h.Press(B);
				Assert.True(h.Shows("游戏保存完毕"), h.Screen());
				h.Press(B);
				Assert.Same(h.app_.frmGame_, FormManager.GetInstance().GetTopForm());
			}
			using (Harness h = new Harness(true, save).Boot())
			{
				h.Keys(B, B);
				Assert.True(h.Shows("777 G"), h.Screen());
				Assert.Equal(42, h.app_.port_.GetChip(3, 1).modelId_);
			}
		}

		[Fact]
		public void SettingsReachTheSoundAndAreStillSetAfterARestart()
		{
			string save;
			SoundPlayer sp = SoundPlayer.GetInstance();
			using (Harness h = NewGame())
			{
				save = h.save_;
				SystemMenu(h, 1);
				h.Press(B);
				Assert.Equal(SubForm.TYPE_CONFIG, Type());
				// The asserts match 51 per volume step: step 2 gives 102, step 5 gives 255, and
				// step 0 mutes the channel.
				h.Keys(RIGHT, DOWN, RIGHT, DOWN, LEFT);
				Assert.Equal(102, sp.volume_[0]);
				Assert.False(sp.mute_[0]);
				h.Keys(LEFT, LEFT);
				Assert.Equal(0, sp.volume_[0]);
				Assert.True(sp.mute_[0]);
				h.Keys(DOWN, RIGHT, RIGHT);
				Assert.Equal(255, sp.volume_[1]);
				Assert.False(sp.mute_[1]);
				h.Press(B);
				Assert.Equal(-1, Type());
			}
			// Unmuting the shared SoundPlayer first means a mute seen after the restart can only
			// come from the loaded settings.
			sp.SetMute(0, false);
			using (Harness h = NewGame(save))
			{
				int[] v = h.app_.sysSave_.ints;
				// Keypad style 1, BGM mode 1, BGM volume 0 and SE volume 5 come back from the
				// system save; the screen shows the keypad style as 2.
				Assert.Equal(new[] { 1, 1, 0, 5 }, new[] { v[15], v[3], v[4], v[5] });
				Assert.True(sp.mute_[0] && sp.volume_[1] == 255);
				SystemMenu(h, 1);
				h.Press(B);
				Assert.True(h.Shows("键盘形式 ◀2▶") && h.Shows("BGM模式 ◀关▶") && h.Shows("SE音量 ◀5▶"), h.Screen());
			}
		}

		[Fact]
		public void KeypadStyleTwoClosesTheWholeMenuChainAndStaysSetAfterARestart()
		{
			string save;
			using (Harness h = NewGame())
			{
				save = h.save_;
				OpenGrid(h);
				// In the default keypad style SOFT2 on the grid steps back one form; after style 2
				// is set it returns straight to the game screen.
				h.Press(SOFT2);
				Assert.Equal(SubForm.TYPE_MAIN_MENU, Type());
				h.Press(SOFT2);
				SystemMenu(h, 1);
				h.Keys(B, RIGHT, B);
				OpenGrid(h);
				h.Press(SOFT2);
				Assert.Same(h.app_.frmGame_, FormManager.GetInstance().GetTopForm());
			}
			using (Harness h = NewGame(save))
			{
				OpenGrid(h);
				h.Press(SOFT2);
				Assert.Same(h.app_.frmGame_, FormManager.GetInstance().GetTopForm());
			}
		}

		[Fact]
		public void ManualPagesThroughItsText()
		{
			using (Harness h = NewGame())
			{
				SystemMenu(h, 2);
				h.Press(B);
				Assert.Equal(SubForm.TYPE_MANUAL, Type());
				// Three manual pages, with left from page 1 wrapping to page 3.
				Assert.True(h.Shows("【港口】") && h.Shows("1/3"), h.Screen());
				h.Press(RIGHT);
				Assert.True(h.Shows("【船舶】") && h.Shows("2/3"), h.Screen());
				h.Keys(LEFT, LEFT);
				Assert.True(h.Shows("【贸易】") && h.Shows("3/3"), h.Screen());
				h.Press(BACK);
				Assert.Equal(-1, Type());
			}
		}

		[Fact]
		public void ExitAsksAndEndsTheProgramOnYes()
		{
			using (Harness h = NewGame())
			{
				SystemMenu(h, 4);
				h.Press(B);
				Assert.True(h.Shows("结束游戏"), h.Screen());
				// B on the default choice answers no and returns to the system menu; left then B
				// answers yes.
				h.Press(B);
				Assert.Equal(SubForm.TYPE_SYSTEM_MENU, Type());
				h.Keys(B, LEFT, B);
				Assert.False(h.main_.HasForms());
			}
		}

		[Fact]
		public void SaveMenuActsOnlyOnYesAndDeleteRemovesTheSave()
		{
			string save = SaveOne(5);
			using (Harness h = new Harness(true, save).Boot())
			{
				// Answering no to the new-game question leaves the save menu open, and BACK
				// returns to the title with the save kept.
				h.Keys(B, DOWN, B, B);
				Assert.Equal(SubForm.TYPE_SAVE_MENU, Type());
				h.Press(BACK);
				Assert.IsType<TitleForm>(FormManager.GetInstance().GetTopForm());
				Assert.True(h.app_.HasSaveGame());
				h.Keys(B, DOWN, DOWN, B);
				Assert.True(h.Shows("删除当前存档"), h.Screen());
				h.Keys(LEFT, B);
				Assert.IsType<TitleForm>(FormManager.GetInstance().GetTopForm());
				Assert.False(h.app_.HasSaveGame());
				h.Press(B);
				Assert.True(h.Shows("30,000 G"), h.Screen());
			}
		}

		[Fact]
		public void BuildGridScrollsKeepsItsBoundsAndSwitchesCategory()
		{
			using (Harness h = NewGame())
			{
				OpenGrid(h);
				// The grid opens on the facilities tab at its first entry, with only the down
				// arrow since nothing is above.
				Assert.True(h.Shows("◀设施▶") && h.Shows("▶杂货店 600G") && h.Shows("▼") && !h.Shows("▲"), h.Screen());
				h.Keys(DOWN, DOWN, DOWN, DOWN, DOWN);
				// Five downs scroll the list, so the first entry leaves view and the up arrow
				// shows.
				Assert.True(h.Shows("▶乐器店 1,100G") && h.Shows("▲") && !h.Shows("杂货店 600G"), h.Screen());
				for (int i = 0; i < 20; i++)
				{
					h.Press(DOWN);
				}
				// Twenty more downs stop on demolish, the last entry, without wrapping.
				Assert.True(h.Shows("▶拆除") && !h.Shows("▼"), h.Screen());
				h.Keys(RIGHT, RIGHT);
				Assert.True(h.Shows("◀码头▶") && h.Shows("▶货运码头 3,000G") && !h.Shows("▲"), h.Screen());
				h.Press(LEFT);
				Assert.True(h.Shows("◀设施▶") && h.Shows("▶服装店 650G"), h.Screen());
				h.Keys(LEFT, LEFT, DOWN, DOWN, B);
				Assert.True(h.Shows("◀码头▶"), h.Screen());
				Assert.Equal(SubForm.TYPE_BUILD_SELECT, Type());
				h.Press(BACK);
				Assert.Equal(SubForm.TYPE_MAIN_MENU, Type());
			}
		}

		[Fact]
		public void TheExactSumBuildsATerminalBlockAtTheCursor()
		{
			using (Harness h = NewGame())
			{
				AppData a = h.app_;
				a.save_.lngs[0] = 8000;
				OpenGrid(h);
				// Left switches to the terminal tab and B picks its 8,000G entry; the cursor then
				// moves to (3,1) before placing.
				h.Keys(LEFT, B, RIGHT, RIGHT, RIGHT, DOWN, B);
				Assert.Equal(0, a.save_.lngs[0]);
				// The terminal fills a 2×2 block with its corner at the cursor: 29 at (3,1), 9 at
				// (4,1), and 8 on both cells of row 2.
				Assert.Equal(new[] { 29, 9, 8, 8 }, new[] { a.port_.GetChip(3, 1).modelId_, a.port_.GetChip(4, 1).modelId_,
					a.port_.GetChip(3, 2).modelId_, a.port_.GetChip(4, 2).modelId_ });
				Assert.True(a.port_.IsExistChip(29));
			}
		}

		[Fact]
		public void SaveAndLoadKeepTheWholeGameState()
		{
			using (Harness h = NewGame())
			{
				AppData a = h.app_;
				a.save_.ints[0] = 99;
				// terminalChips_[1] at (3,1) puts model 6 at its corner, and GetTerminals counts
				// two after loading.
				a.port_.Place(a.terminalChips_[1], 3, 1);
				a.port_.GetChip(0, 0).GetStocks()[6] = 4;
				a.materialStocks_[2] = 9;
				a.materialConfig_[0] = 1;
				a.countries_[3].isOpenedRoute_ = true;
				a.countries_[1].friendship_ = 7;
				a.countries_[1].purchaseNums_[0] = 30;
				// SetEnterpriseShip(0, 2) comes back after loading as level 1 with a passenger
				// ship in slot 0.
				a.countries_[1].SetEnterpriseShip(0, 2);
				a.enemies_[0].hp_ = 10;
				a.findItems_[9] = true;
				a.commoditySlot_[1] = new[] { 6, 0 };
				Ship s = a.shipModels_[1].Clone();
				s.name_ = "海鸥1";
				s.state_ = 3;
				s.tour_ = 2;
				s.tourMode_ = 1;
				a.countries_[0].shipSlot_[1] = s;
				a.ships_.AddElement(s);
				a.SaveGame();
				// NewGame resets the state first, so every assert below reads a value from the
				// loaded save.
				a.NewGame();
				Assert.True(a.LoadGame());
				Assert.Equal(99, a.save_.ints[0]);
				Assert.Equal(6, a.port_.GetChip(3, 1).modelId_);
				Assert.Equal(2, a.port_.GetTerminals().Size());
				Assert.Equal(4, a.GetStock(6));
				Assert.Equal(9, a.GetStock(2));
				Assert.Equal(1, a.materialConfig_[0]);
				Assert.True(a.countries_[3].isOpenedRoute_);
				Assert.Equal(7, a.countries_[1].friendship_);
				Assert.Equal(30, a.countries_[1].purchaseNums_[0]);
				Assert.Equal(1, a.countries_[1].enterpriseLevel_[0]);
				Assert.True(a.countries_[1].shipSlot_[0].IsPassengerShip());
				Assert.Equal(10, a.enemies_[0].hp_);
				Assert.True(a.findItems_[9]);
				Assert.Equal(new[] { 6, 0 }, a.commoditySlot_[1]);
				Ship t = a.countries_[0].shipSlot_[1];
				// The ship keeps its name, state, tour and tour mode, and ships_ holds exactly one
				// ship after loading.
				Assert.Equal(new object[] { "海鸥1", 3, 2, 1, 1 }, new object[] { t.name_, t.state_, t.tour_, t.tourMode_, a.ships_.Size() });
			}
		}

		[Fact]
		public void EachSettingWrapsWithinItsRange()
		{
			using (Harness h = NewGame())
			{
				SystemMenu(h, 1);
				h.Press(B);
				int[] v = h.app_.sysSave_.ints;
				// The four settings are ints 15, 3, 4 and 5 with 2, 2, 6 and 6 values; range
				// presses of right must visit each value 0 to range − 1 and end on the start.
				int[] index = { 15, 3, 4, 5 }, range = { 2, 2, 6, 6 };
				for (int r = 0; r < 4; r++)
				{
					int start = v[index[r]];
					var seen = new System.Collections.Generic.SortedSet<int>();
					for (int i = 0; i < range[r]; i++)
					{
						h.Press(RIGHT);
						seen.Add(v[index[r]]);
					}
					Assert.Equal(start, v[index[r]]);
					Assert.Equal(System.Linq.Enumerable.Range(0, range[r]), seen);
					h.Keys(LEFT);
					// Left wraps down one: a start of 0 with range 6 gives (0 + 5) % 6 = 5.
					Assert.Equal((start + range[r] - 1) % range[r], v[index[r]]);
					h.Press(DOWN);
				}
			}
		}
	}
}
