/*
 * Runs ranking, download, score, friend and restore flows against the harness's local server and
 * checks the outcome in the save data, the server's recorded state and the captured console
 * output. Helpers replace the harness's server with one given a friend list, make the server fail
 * any request whose log line starts with a prefix, and sign a user in or out through an
 * environment variable. The ranking tests restore the signed-out state in a finally block so later
 * tests start without a user.
 */
using System;
using System.IO;
using System.Text.RegularExpressions;
using bririlin.common.cfg;
using form;
using main;
using server;
using surface;
using system.form;
using system.friend;
using Xunit;

namespace tests
{
	public class NetworkTests
	{
		private static string Friends(Harness h)
		{
			return Path.Combine(h.save_, "friends.txt");
		}

		// The harness's server replaced by one started with a friend list file.
		private static Harness WithFriends(params string[] lines)
		{
			// A harness with a server is needed first, because it picks the save folder whose
			// friend file the new server reads.
			Harness h = new Harness();
			// The harness only picks the folder name, so it must exist before the friend file is
			// written.
			Directory.CreateDirectory(h.save_);
			File.WriteAllLines(Friends(h), lines);
			// The first server is stopped before its replacement starts; Start(0, …) takes a free
			// port and returns the address the program then uses.
			h.server_.Stop();
			h.server_ = new GameServer();
			Config.NUMB_SERVER = h.server_.Start(0, Harness.Records, Friends(h));
			return h;
		}

		// The server answers 500 to the request whose log line starts with the prefix.
		private static void Refuse(Harness h, string prefix)
		{
			// The callback is the server's log hook. Throwing from it fails that request, and
			// assigning null or another hook later replaces this one.
			h.server_.log_ = line =>
			{
				if (line.StartsWith(prefix))
				{
					throw new InvalidOperationException("refused");
				}
			};
		}

		private static void SignIn(string user)
		{
			Environment.SetEnvironmentVariable("GAME_USER", user);
		}

		private static string Store1(Harness h, int index)
		{
			// Store one keeps each record as <save>/1/<index>.rec.
			return Path.Combine(h.save_, "1", index + ".rec");
		}

		private static void AssertStore1Full(Harness h)
		{
			// A full store has exactly 30 files, each byte-for-byte equal to the matching file in
			// the records folder, with ints[2] at 3 and bit 2 of ints[1] set.
			Assert.Equal(30, Directory.GetFiles(Path.Combine(h.save_, "1")).Length);
			for (int i = 0; i < 30; i++)
			{
				Assert.Equal(File.ReadAllBytes(Path.Combine(Harness.Records, i.ToString())), File.ReadAllBytes(Store1(h, i)));
			}
			Assert.Equal(3, h.app_.sysSave_.ints[2]);
			Assert.Equal(2, h.app_.sysSave_.ints[1] & 2);
		}

		[Fact]
		public void DownloadFillsRecordStoreOne()
		{
			using Harness h = new Harness().Boot();
			new BootForm().Download();
			AssertStore1Full(h);
		}

		[Fact]
		public void DownloadResumesAtThePartialFile()
		{
			using Harness h = new Harness().Boot();
			Refuse(h, "dl dat1");
			Assert.ThrowsAny<Exception>(() => new BootForm().Download());
			// After the failed "dl dat1" request, ints[2] stays at 1 and bit 2 of ints[1] is still
			// clear.
			Assert.Equal(1, h.app_.sysSave_.ints[2]);
			Assert.Equal(0, h.app_.sysSave_.ints[1] & 2);
			// Part of dat1 stored, as when the program stops while storing it.
			for (int i = 10; i < 14; i++)
			{
				File.WriteAllBytes(Store1(h, i), new byte[] { 9 });
			}
			h.server_.log_ = null;
			new BootForm().Download();
			AssertStore1Full(h);
		}

		[Fact]
		public void NetworkScoreIsSplitInWords()
		{
			using Harness h = new Harness().Boot();
			// High word 5, low word 0xFFFFFFFF. The low word read as an int is -1, so slots 7 to
			// 10 hold {5, -1, 5, -1}.
			h.server_.scores_.Add((5L << 32) | 0xFFFFFFFFL);
			new BootForm().UpdateScoreFromNetwork();
			Assert.Equal(new[] { 5, -1, 5, -1 }, h.app_.sysSave_.ints[7..11]);
			Assert.Equal("[以前的分数]", h.app_.sysSave_.strs[0]);
		}

		[Fact]
		public void NetworkScoreLastFieldDecidesAndEmptyZeroes()
		{
			using Harness h = new Harness().Boot();
			// With two scores only the last one, 9, counts: its high word is 0 and its low word is
			// 9, giving {0, 9, 0, 9}.
			h.server_.scores_.AddRange(new[] { (1L << 32) | 2, 9L });
			new BootForm().UpdateScoreFromNetwork();
			Assert.Equal(new[] { 0, 9, 0, 9 }, h.app_.sysSave_.ints[7..11]);
			h.server_.scores_.Clear();
			new BootForm().UpdateScoreFromNetwork();
			Assert.Equal(new[] { 0, 0, 0, 0 }, h.app_.sysSave_.ints[7..11]);
			// Reloading the system save shows that the zeroed values were written out, not only
			// changed in memory.
			h.app_.LoadSystem();
			Assert.Equal(0, h.app_.sysSave_.ints[8]);
		}

		[Fact]
		public void RankingButtonSubmitsAndOpensThePage()
		{
			using Harness h = new Harness().Boot();
			SignIn("u7");
			try
			{
				h.Press(Harness.B);
				h.app_.SetHighScore(12345);
				h.Press(Harness.SOFT1);
				for (int i = 0; i < 4; i++) h.Press(Harness.DOWN);
				h.Press(Harness.B);
				for (int i = 0; i < 3; i++) h.Press(Harness.DOWN);
				h.Press(Harness.B);
				Assert.True(h.Shows("排行榜"), h.Screen());
				// Tapping at (100,150) on the ranking screen sends the high score and prints the
				// browser line with two 32-digit hex keywords.
				GameView.GetInstance().Tap(100, 150);
				Assert.Equal(new[] { 12345L }, h.server_.scores_);
				Assert.Matches(@"browser: https://account\.example/ranking\.php\?keyword1=[0-9a-f]{32}&keyword2=[0-9a-f]{32}&keyword3=0", h.out_.ToString());
				h.Press(Harness.BACK);
				Assert.False(h.Shows("排行榜"), h.Screen());
				Assert.True(h.Shows("[菜单]"), h.Screen());
				Main.GetInstance().StartCoroutine(new RankingForm().OpenAllRankPage());
				Assert.Matches(@"browser: https://account\.example/scoreRanking\.php\?keyword=[0-9a-f]{32}", h.out_.ToString());
			}
			finally
			{
				SignIn(null);
			}
		}

		[Fact]
		public void SubmissionNeedsSignInAndAValue()
		{
			using Harness h = new Harness().Boot();
			// Signed out, neither call sends a score, yet the page is still opened with keyword2
			// left empty.
			RankingForm.DoProcRanking(RankingForm.PROC_TYPE_SET, "0", "500");
			RankingForm.DoProcRanking(RankingForm.PROC_TYPE_SET_OPEN, "0", "500");
			Assert.Empty(h.server_.scores_);
			Assert.Contains("ranking.php?keyword1=", h.out_.ToString());
			Assert.Contains("&keyword2=&", h.out_.ToString());
			SignIn("u7");
			try
			{
				// Signed in, a value of "0" or an empty value is refused, and each refusal prints
				// the message once, so it appears twice.
				RankingForm.DoProcRanking(RankingForm.PROC_TYPE_SET, "0", "0");
				RankingForm.DoProcRanking(RankingForm.PROC_TYPE_SET, "0", "");
				Assert.Empty(h.server_.scores_);
				Assert.Equal(2, Regex.Matches(h.out_.ToString(), "没有登录的排行榜。").Count);
				// The comma in "12,345" is dropped before sending, and the server logs it as
				// rank:1:12345.
				RankingForm.DoProcRanking(RankingForm.PROC_TYPE_SET_VIEW, "0", "12,345");
				Assert.Equal(new[] { 12345L }, h.server_.scores_);
				Assert.Contains("log: rank:1:12345", h.out_.ToString());
				Assert.Matches(@"retSetRanking\.php\?keyword=[0-9a-f]{32}", h.out_.ToString());
			}
			finally
			{
				SignIn(null);
			}
		}

		[Fact]
		public void EachFailedRankingStepShowsItsCode()
		{
			using Harness h = new Harness().Boot();
			SignIn("u7");
			try
			{
				var cases = new (string refuse, Action run, string code)[]
				{
					("enc 2", () => RankingForm.DoProcRanking(RankingForm.PROC_TYPE_SET, "0", "500"), "E201"),
					("enc 3", () => RankingForm.DoProcRanking(RankingForm.PROC_TYPE_SET, "0", "500"), "E211"),
					("rank", () => RankingForm.DoProcRanking(RankingForm.PROC_TYPE_SET, "0", "500"), "E221"),
					("enc 1", () => RankingForm.DoProcRanking(RankingForm.PROC_TYPE_OPEN), "E202"),
					("enc 3", () => RankingForm.DoProcRanking(RankingForm.PROC_TYPE_OPEN), "E212"),
					("enc 4", () => RankingForm.DoProcRanking(RankingForm.PROC_TYPE_SET_VIEW, "0", "500"), "E222"),
					("enc 3", () => Main.GetInstance().StartCoroutine(new RankingForm().OpenAllRankPage()), "E213"),
				};
				foreach (var c in cases)
				{
					// Refuse replaces the previous hook, so each case fails only its own step. One
					// frame shows the error dialog with the case's code, and B must close it
					// before the next case.
					Refuse(h, c.refuse);
					c.run();
					h.Frame();
					Assert.True(h.Shows("发生服务器错误。") && h.Shows("(" + c.code + ")"), c.code + "\n" + h.Screen());
					h.Press(Harness.B);
					Assert.False(h.Shows("发生服务器错误。"), c.code + "\n" + h.Screen());
				}
				// No submission now, so the reply left by the failed "enc 4" step opens nothing.
				RankingForm.DoProcRanking(RankingForm.PROC_TYPE_SET_VIEW, "0", "0");
				// The console has been captured since the harness started, so this also shows that
				// none of the failed steps opened a page.
				Assert.DoesNotContain("browser:", h.out_.ToString());
			}
			finally
			{
				SignIn(null);
			}
		}

		[Fact]
		public void NewGameAddsFriendBonusTickets()
		{
			using Harness h = WithFriends("f1|Ann|3|85|0");
			h.Boot();
			h.Press(Harness.B);
			Assert.True(h.Shows("第1年1月1日"), h.Screen());
			// The new game starts with 7 in save ints[1], and the single friend line adds 2.
			Assert.Equal(7 + 2, h.app_.save_.ints[1]);
		}

		[Fact]
		public void FriendListAndBonusLimits()
		{
			using Harness h = WithFriends("f1|%E5%B0%8F%E6%98%8E|3|2000|0", "f2|Bob|1|500|0", "f3|c|1|0|0", "f4|d|1|0|0", "f5|e|1|0|0", "f6|f|3|900|0");
			h.Boot();
			h.Press(Harness.B);
			Assert.Equal(20 + 7, h.app_.save_.ints[1]);
			var list = MyFriend.GetInstance().CgiGetFriendList();
			Assert.Equal(5, list.Size());
			Assert.Equal("小明\b", ((system.friend.ui.Friend)list.ElementAt(0)).name_.ToString());
			// Already paid to the limit, Bob a new friend with one interval played; f6 is past FRIEND_MAX.
			File.WriteAllLines(Friends(h), new[] { "f1|a|3|2100|0", "f2|Bob|3|45|0", "f3|c|1|0|0", "f4|d|1|0|0", "f5|e|1|0|0", "f6|f|3|900|0" });
			// The first Update after the file changes adds 8. A second Update with no change adds
			// nothing, so the total becomes 27 + 8.
			Assert.Equal(7 + 1, MyFriend.GetInstance().Update());
			Assert.Equal(0, MyFriend.GetInstance().Update());
			Assert.Equal(27 + 8, h.app_.save_.ints[1]);
		}

		[Fact]
		public void RestoreAnswersUnpaidAndReturns()
		{
			using Harness h = new Harness().Boot();
			// A single SOFT2 frame on the title starts the restore, and "connecting" shows before
			// any reply arrives.
			h.Frame(Harness.SOFT2);
			Assert.True(h.Shows("连接中…"), h.Screen());
			Assert.True(h.WaitFor("没有可恢复的购买记录。"), h.Screen());
			h.Press(Harness.B);
			Assert.True(h.Shows("按B键开始") && h.Shows("[恢复购买]"), h.Screen());
		}
	}
}
