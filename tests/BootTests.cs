/*
 * Boot tests that start Main inside a Harness and check the title flow, table loading, the loading
 * bar, a server version change, an unreachable server and a broken record. Each test builds its
 * own Harness in a using block, so what one test sets up is disposed before the next. The first
 * test keeps the save folder path across two Harness instances to compare a first boot with a
 * second. Every screen assertion passes h.Screen() as its message, so a failure prints what was
 * drawn.
 */
using System.IO;
using System.Reflection;
using bririlin.unity.ui;
using form;
using main;
using Xunit;

namespace tests
{
	public class BootTests
	{
		[Fact]
		public void FirstBootRegistersLoadsAndShowsTheTitleThenASecondBootOnlyLoads()
		{
			// The save folder path is kept outside the first using block so the second Harness can
			// boot from the same folder.
			string save;
			using (Harness h = new Harness())
			{
				save = h.save_;
				h.main_ = new Main();
				h.main_.Start();
				Assert.True(h.WaitFor("游戏启动中", 3000), h.Screen());
				Assert.True(h.WaitFor("按B键开始", 3000), h.Screen());
				// A first boot registers once with the server; the second boot below expects no
				// registration.
				Assert.Equal(1, h.server_.regists_);
				// Slot 6 of the system save reads 30 after the first boot and 29 after the second,
				// so each boot lowers it by one.
				Assert.Equal(30, AppData.GetInstance().sysSave_.ints[6]);
			}
			using (Harness h = new Harness(true, save))
			{
				h.Boot();
				Assert.Equal(0, h.server_.regists_);
				Assert.Equal(29, h.app_.sysSave_.ints[6]);
			}
		}

		[Fact]
		public void TheTablesLoadByTheirRules()
		{
			using (Harness h = new Harness())
			{
				AppData app = h.Boot().app_;
				// Chip models are listed by sort_, equal values keeping the file order.
				int[] sorted = app.sortChipModels_;
				Assert.Equal(app.chipModels_.Length, sorted.Length);
				for (int i = 1; i < sorted.Length; i++)
				{
					int a = app.chipModels_[sorted[i - 1]].sort_, b = app.chipModels_[sorted[i]].sort_;
					// A pair passes when sort_ rises, or when sort_ ties and the indices into
					// chipModels_ rise, which is the order a stable sort gives.
					Assert.True(a < b || (a == b && sorted[i - 1] < sorted[i]));
				}
				// The demand list holds the items of types 2 and 3, in item order.
				Assert.Equal(new[] { 7, 8, 10, 11 }, app.demandList_);
				// A terminal file gives the arrival point on its first line and one row of chips a line.
				Assert.Equal(new[] { 0, 1 }, app.terminalArrivePoints_[1]);
				Assert.Equal(2, app.terminalChips_[1].Length);
				Assert.Equal(6, app.terminalChips_[1][0][0].modelId_);
				Assert.Equal(2, app.terminalChips_[1][1][2].frame_);
			}
		}

		[Fact]
		public void TheLoadingBarReachesFull()
		{
			using (Harness h = new Harness())
			{
				h.Boot();
				BootForm boot = new BootForm();
				boot.Init();
				// The form reports its state through ToString as "BootForm:n"; this waits for
				// state 5.
				while (boot.ToString() != "BootForm:5")
				{
					System.Threading.Thread.Sleep(5);
				}
				// loadCnt_ and loadMax_ are private, so reflection reads them; a full bar means
				// the two are equal.
				FieldInfo cnt = typeof(BootForm).GetField("loadCnt_", BindingFlags.NonPublic | BindingFlags.Instance);
				FieldInfo max = typeof(BootForm).GetField("loadMax_", BindingFlags.NonPublic | BindingFlags.Instance);
				Assert.Equal(max.GetValue(boot), cnt.GetValue(boot));
			}
		}

		[Fact]
		public void ANewerVersionOnTheServerEndsTheProgramWithTheVersionUp()
		{
			using (Harness h = new Harness())
			{
				// A server version of 107 makes boot show the version-up screen.
				h.server_.version_ = "107";
				h.main_ = new Main();
				h.main_.Start();
				Assert.True(h.WaitFor("进行版本升级", 3000), h.Screen());
				h.Press(Harness.B);
				Assert.False(h.main_.HasForms());
				Assert.Contains("version up", h.out_.ToString());
			}
		}

		[Fact]
		public void AnUnreachableServerShowsTheErrorDialogAndEnds()
		{
			using (Harness h = new Harness(false))
			{
				h.main_ = new Main();
				h.main_.Start();
				// Runs at most 3000 frames, 1 ms apart, stopping as soon as Main has no forms
				// left.
				for (int i = 0; i < 3000 && h.main_.HasForms(); i++)
				{
					h.Frame();
					System.Threading.Thread.Sleep(1);
				}
				Assert.Contains("dialog: 错误 | ", h.out_.ToString());
				Assert.False(h.main_.HasForms());
			}
		}

		[Fact]
		public void ABrokenTableShowsTheReadErrorAndPoundSendsTheReport()
		{
			using (Harness h = new Harness())
			{
				// A store 1 under the save folder takes the place of the packed data.
				Directory.CreateDirectory(Path.Combine(h.save_, "1"));
				// Copies records 0 to 29 as .rec files, then overwrites 29.rec with three bytes so
				// the last table fails to read.
				for (int i = 0; i < 30; i++)
				{
					File.Copy(Path.Combine(Harness.Records, i.ToString()), Path.Combine(h.save_, "1", i + ".rec"));
				}
				File.WriteAllBytes(Path.Combine(h.save_, "1", "29.rec"), new byte[] { 1, 2, 3 });
				h.main_ = new Main();
				h.main_.Start();
				Assert.True(h.WaitFor("读取失败了。", 3000), h.Screen());
				string report = null;
				// Keeps only the first server log line that starts with "report"; the ?? stops
				// later lines from replacing it.
				h.server_.log_ = line => report = report ?? (line.StartsWith("report") ? line : null);
				for (int i = 0; i < 3; i++)
				{
					// B and POUND held together for three frames send the report and end the
					// program.
					h.Frame(Harness.B | Harness.POUND);
				}
				Assert.False(h.main_.HasForms());
				// The report tags the boot form and its state 2, and carries the exception text.
				Assert.Contains("ERR[BootForm:2:", report);
				Assert.Contains("Exception", report);
			}
		}
	}
}
