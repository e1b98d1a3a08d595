/*
 * Event tests: first-time guides that run once and stay seen through the system save, the talk and
 * dialog forms, and the end-of-game score screen with its high score. Tests push SubForm instances
 * straight onto FormManager and compare the top form with frmGame_ to see where control returned.
 * EndGame sets the day counter to its last value and collects the score lines page by page for the
 * two ending tests.
 */
using System.Collections.Generic;
using System.Linq;
using bririlin.unity.form;
using bririlin.unity.ui;
using form;
using main;
using Xunit;

namespace tests
{
	public class EventTests
	{
		/// <summary>
		/// The top form of the shared FormManager, compared by reference to tell that a form
		/// closed.
		/// </summary>
		private static FormBase Top()
		{
			return FormManager.GetInstance().GetTopForm();
		}

		// Ends the game and presses B through the score screen up to the ending talk; the score lines
		// of each page as last shown.
		private static List<string[]> EndGame(Harness h)
		{
			// Setting the day count to GAME_DAYS ends the game; the money line then counts up
			// frame by frame, 1 then 2.
			h.app_.save_.ints[0] = GameForm.GAME_DAYS;
			Assert.True(h.WaitFor("[Money]"), h.Screen());
			Assert.True(h.Shows("[Money] 1"), h.Screen());
			h.Frame();
			Assert.True(h.Shows("[Money] 2"), h.Screen());
			List<string[]> pages = new List<string[]>();
			// Stops on reaching the talk form or after 20 presses.
			for (int i = 0; i < 20 && ((SubForm)Top()).type_ != SubForm.TYPE_TALK; i++)
			{
				h.Press(Harness.B);
				// Score lines are drawn strings that start with '[' and hold a space.
				string[] lines = h.strings_.Where(s => s.StartsWith("[") && s.Contains(" ")).ToArray();
				if (lines.Length == 0)
				{
					continue;
				}
				// A page whose first label matches the last stored page replaces it, so each page
				// keeps only its latest, fully counted lines.
				if (pages.Count > 0 && pages[pages.Count - 1][0].Split(' ')[0] == lines[0].Split(' ')[0])
				{
					pages.RemoveAt(pages.Count - 1);
				}
				pages.Add(lines);
			}
			return pages;
		}

		[Fact]
		public void TheFirstBuildMenuShowsItsGuideOnceAndNotAgainAfterARestart()
		{
			string save;
			using (Harness h = Harness.NewGame())
			{
				save = h.save_;
				h.Press(Harness.SOFT1);
				h.Press(Harness.B);
				// The build menu's guide runs on the first open, two pages long, then gives way to
				// the build grid.
				Assert.True(h.Shows("港口吉祥物") && h.Shows("这是建设菜单哦！"), h.Screen());
				h.Press(Harness.B);
				Assert.True(h.Shows("左右键可以切换"), h.Screen());
				h.Press(Harness.B);
				Assert.True(h.Shows("◀设施▶") && !h.Shows("港口吉祥物"), h.Screen());
			}
			// Same save folder: the guide's seen flag came back with the system save, so the grid
			// shows at once.
			using (Harness h = Harness.NewGame(save))
			{
				h.Press(Harness.SOFT1);
				h.Press(Harness.B);
				Assert.True(h.Shows("◀设施▶") && !h.Shows("港口吉祥物"), h.Screen());
			}
		}

		[Fact]
		public void StartingResearchShowsItsNewsOnceAndThePortMenuShowsTheProgressEachTime()
		{
			using (Harness h = Harness.NewGame())
			{
				// Placing terminalChips_[3] at (4,2) gives the port the laboratory the research
				// needs.
				h.app_.port_.Place(h.app_.terminalChips_[3], 4, 2);
				long money = h.app_.save_.lngs[0];
				foreach (int key in new int[] { Harness.SOFT1, Harness.DOWN, Harness.B, Harness.DOWN, Harness.DOWN, Harness.B, Harness.B, Harness.B })
				{
					h.Press(key);
				}
				// The research costs 500 and save_.ints[5] becomes 9.
				Assert.Equal(money - 500, h.app_.save_.lngs[0]);
				Assert.Equal(9, h.app_.save_.ints[5]);
				// The news talk has two pages; right and left wrap between them, 2/2 going on to
				// 1/2.
				Assert.True(h.Shows("研究所通讯") && h.Shows("1/2") && h.Shows("请耐心等待。") && !h.Shows("研究完成后，"), h.Screen());
				h.Press(Harness.RIGHT);
				Assert.True(h.Shows("2/2") && !h.Shows("请耐心等待。") && h.Shows("研究完成后，"), h.Screen());
				h.Press(Harness.RIGHT);
				Assert.True(h.Shows("1/2"), h.Screen());
				h.Press(Harness.LEFT);
				Assert.True(h.Shows("2/2"), h.Screen());
				h.Press(Harness.B);
				Assert.False(h.Shows("研究所通讯"), h.Screen());
				Assert.Same(h.app_.frmGame_, Top());
				foreach (int key in new int[] { Harness.SOFT1, Harness.DOWN, Harness.B, Harness.DOWN, Harness.DOWN })
				{
					h.Press(key);
				}
				// The progress talk opens on every visit, unlike the news, and costs nothing
				// further.
				for (int i = 0; i < 2; i++)
				{
					h.Press(Harness.B);
					Assert.True(h.Shows("研究员") && h.Shows("铁锅的研究") && h.Shows("现在进行到0%了。"), h.Screen());
					h.Press(Harness.B);
					Assert.False(h.Shows("研究员"), h.Screen());
				}
				Assert.Equal(money - 500, h.app_.save_.lngs[0]);
			}
		}

		[Fact]
		public void TheCommodityAndWarshipGuidesRunOnceEach()
		{
			using (Harness h = Harness.NewGame())
			{
				foreach (int key in new int[] { Harness.SOFT1, Harness.DOWN, Harness.DOWN, Harness.B })
				{
					h.Press(key);
				}
				Assert.True(h.Shows("秘书小海") && h.Shows("这里是物流的设定。"), h.Screen());
				h.Press(Harness.B);
				h.Press(Harness.B);
				Assert.True(h.Shows("木椅 10 交易中") && !h.Shows("秘书小海"), h.Screen());
				h.Press(Harness.LEFT);
				h.Press(Harness.B);
				Assert.True(h.Shows("木椅 10 交易中") && !h.Shows("秘书小海"), h.Screen());
				h.Press(Harness.LEFT);
				h.Press(Harness.SOFT2);
				h.Press(Harness.SOFT2);
				// Nine frames of left then eight of down move the map cursor to where the battle
				// entry appears.
				for (int i = 0; i < 17; i++)
				{
					h.Frame(i < 9 ? Harness.LEFT : Harness.DOWN);
				}
				h.Frame();
				h.Press(Harness.B);
				Assert.True(h.Shows("▶[BATTLE]"), h.Screen());
				h.Press(Harness.B);
				Assert.True(h.Shows("海上出现了海盗船！"), h.Screen());
				h.Press(Harness.B);
				Assert.True(h.Shows("派出战斗舰"), h.Screen());
				h.Press(Harness.B);
				// With no warship on standby the order is refused, and the warship guide doesn't
				// return on the second try.
				Assert.True(h.Shows("没有待机中的战斗舰") && !h.Shows("派出战斗舰"), h.Screen());
				h.Press(Harness.B);
				h.Press(Harness.B);
				Assert.True(h.Shows("没有待机中的战斗舰") && !h.Shows("海上出现了海盗船！"), h.Screen());
			}
		}

		[Fact]
		public void TalkFinishesTheTextThenTurnsThePageThenClosesAndFillsItsArguments()
		{
			using (Harness h = Harness.NewGame())
			{
				// The tab splits the text into pages and <0> takes the first argument, 甲.
				FormManager.GetInstance().Push(SubForm.MakeTalkForm(1, "<0>的第一页，字多一些。\t第二页", "甲"));
				h.Frame();
				Assert.True(h.Shows("船长") && !h.Shows("甲的第一页，字多一些。"), h.Screen());
				// B before the text finishes completes the page instead of turning it.
				h.Frame(Harness.B);
				Assert.True(h.Shows("甲的第一页，字多一些。") && !h.Shows("第二页"), h.Screen());
				h.Frame();
				h.Press(Harness.B);
				Assert.True(h.Shows("第二页") && !h.Shows("第一页"), h.Screen());
				h.Press(Harness.B);
				Assert.Same(h.app_.frmGame_, Top());
				// Event 36 is the research progress talk; ids from 32 on are bits of sysSave_.ints[17].
				int low = h.app_.sysSave_.ints[16];
				Assert.False(h.app_.CheckAlreadyEvent(36));
				// Id 36 sets bit 36 − 32 = 4 of ints[17] and leaves ints[16] as it was, so id 4,
				// bit 4 of ints[16], stays unset.
				h.app_.ExecEvent(36, "香料\t40");
				Assert.True(h.app_.CheckAlreadyEvent(36) && !h.app_.CheckAlreadyEvent(4));
				Assert.Equal(low, h.app_.sysSave_.ints[16]);
				h.Press(0);
				// The tab-split arguments fill the talk: 香料 as the research and 40 as its percent.
				Assert.True(h.Shows("香料的研究") && h.Shows("现在进行到40%了。"), h.Screen());
			}
		}

		[Fact]
		public void DialogButtonsWrapAndReturnTheChoiceTheBackLabelCancelsAndTheWaitFormCloses()
		{
			using (Harness h = Harness.NewGame())
			{
				FormManager fm = FormManager.GetInstance();
				SubForm d = SubForm.MakeDialog("问", "甲\t乙\t丙");
				fm.Push(d);
				// Left from the first of three buttons wraps to the last and right from the last
				// back to the first; result_ holds the chosen index.
				h.Press(Harness.LEFT);
				Assert.True(h.Shows("▶丙"), h.Screen());
				h.Press(Harness.RIGHT);
				Assert.True(h.Shows("▶甲"), h.Screen());
				h.Press(Harness.RIGHT);
				h.Press(Harness.B);
				Assert.Equal(1, d.result_);
				Assert.Same(h.app_.frmGame_, Top());
				// SOFT2 and BACK each cancel, giving -1.
				foreach (int key in new int[] { Harness.SOFT2, Harness.BACK })
				{
					d = SubForm.MakeDialog("问", "甲\t乙");
					fm.Push(d);
					h.Press(key);
					Assert.Equal(-1, d.result_);
					Assert.Same(h.app_.frmGame_, Top());
				}
				// On this dialog, button 0 opens the browser on SITE_URL and button 1 closes
				// without it.
				string browser = "browser: " + AppData.SITE_URL;
				d = SubForm.MakeNoMymenu("开网站");
				fm.Push(d);
				h.Press(Harness.RIGHT);
				h.Press(Harness.B);
				Assert.Equal(1, d.result_);
				Assert.DoesNotContain(browser, h.out_.ToString());
				d = SubForm.MakeNoMymenu("开网站");
				fm.Push(d);
				h.Press(Harness.B);
				Assert.Equal(0, d.result_);
				Assert.Contains(browser, h.out_.ToString());
				// A wait form with value1_ of 3 stays for two frames and closes on the third.
				SubForm wait = new SubForm(SubForm.TYPE_WAIT) { value1_ = 3 };
				fm.Push(wait);
				h.Frame();
				h.Frame();
				Assert.Same(wait, Top());
				h.Frame();
				Assert.Same(h.app_.frmGame_, Top());
			}
		}

		[Fact]
		public void TheLastDayOpensTheScoreScreenWhichCountsPagesKeepsTheHighScoreAndRunsTheEnding()
		{
			using (Harness h = Harness.NewGame())
			{
				List<string[]> pages = EndGame(h);
				// Page one totals 30,000 money and 4 open countries as 30,004; page two adds the 4
				// products for 30,008.
				Assert.Equal(new string[] { "[Money] 30,000", "[Open Country] 4", "[Eradication of Illegal Ships] 0", "[Profit] 0", "[Total] 30,004", "[Products] 4" }, pages[0]);
				Assert.Equal(new string[] { "[Mineral Resources] 0", "[Total] 30,008" }, pages[1]);
				Assert.Equal(2, pages.Count);
				Assert.True(h.Shows("恭喜！"), h.Screen());
				h.Press(Harness.B);
				Assert.True(h.Shows("港主的得分是") && h.Shows("30,008分。"), h.Screen());
				h.Press(Harness.B);
				Assert.True(h.WaitFor("按B键开始"), h.Screen());
				// LoadSystem reads the system save back, showing the high score and the name were
				// written.
				Assert.True(h.app_.LoadSystem());
				Assert.Equal(30008, h.app_.GetHighScore());
				Assert.Equal("港主", h.app_.sysSave_.strs[0]);
			}
		}

		[Fact]
		public void AHighScoreNotBeatenStaysAndOnlyFoundItemsOfTypes0And2AreCompleted()
		{
			using (Harness h = Harness.NewGame())
			{
				h.app_.SetHighScore(99999);
				h.app_.sysSave_.strs[0] = "甲";
				h.app_.findItems_[9] = true;
				// A 12-slot completion array with only slot 11 set; after the ending, slots 5, 6,
				// 7 and 9 are set too.
				h.app_.sysSave_.pros[0].ints = new int[12];
				h.app_.sysSave_.pros[0].ints[11] = 1;
				EndGame(h);
				Assert.True(h.Shows("经营期间结束了。"), h.Screen());
				h.Press(Harness.B);
				Assert.True(h.Shows("30,010分。"), h.Screen());
				Assert.True(h.app_.LoadSystem());
				// 30,010 is below the stored 99,999, so the high score and the name 甲 stay.
				Assert.Equal(99999, h.app_.GetHighScore());
				Assert.Equal("甲", h.app_.sysSave_.strs[0]);
				Assert.Equal(new int[] { 0, 0, 0, 0, 0, 1, 1, 1, 0, 1, 0, 1 }, h.app_.sysSave_.pros[0].ints);
			}
		}
	}
}
