using System;
using System.Collections.Generic;
using System.IO;
using System.Threading;
using bririlin.common.cfg;
using bririlin.unity.ui;
using main;
using server;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

namespace tests
{
	/// <summary>
	/// Runs the program as the host does: an empty save folder, the server stand-in on a free loopback
	/// port, Main started and stepped frame by frame with keys held.
	/// </summary>
	public class Harness : IDisposable
	{
		public const int LEFT = 1 << 16, UP = 1 << 17, RIGHT = 1 << 18, DOWN = 1 << 19, B = 1 << 20;
		public const int SOFT1 = 1 << 21, SOFT2 = 1 << 22, BACK = 1 << 25, POUND = 1 << 11;
		public static readonly string Records = Path.Combine(AppContext.BaseDirectory, "records");

		public GameServer server_;
		public string save_;
		public Main main_;
		public AppData app_;
		public StringWriter out_ = new StringWriter();
		public List<string> strings_ = new List<string>();

		public Harness(bool startServer = true, string save = null)
		{
			save_ = save ?? Path.Combine(Path.GetTempPath(), "game-test-" + Guid.NewGuid().ToString("N"));
			Environment.SetEnvironmentVariable("GAME_SAVE", save_);
			server_ = startServer ? new GameServer() : null;
			Config.NUMB_SERVER = startServer ? server_.Start(0, Records, null) : "http://127.0.0.1:1/";
			Console.SetOut(out_);
			Dialog.answer_ = null;
			surface.GamePad.GetInstance().mode_ = 0;
		}

		public Harness Boot()
		{
			main_ = new Main();
			main_.Start();
			app_ = AppData.GetInstance();
			Assert.True(WaitFor("按B键开始", 3000), Screen());
			return this;
		}

		// Boots to the title and starts a new game.
		public static Harness NewGame(string save = null)
		{
			Harness h = new Harness(true, save).Boot();
			// A panel a failed test left open is answered.
			panel.MainPanel.Answer(null);
			h.Press(B);
			Assert.True(h.WaitFor("[地图]"), h.Screen());
			return h;
		}

		public List<string> Frame(int keys = 0)
		{
			Canvas.GetInstance().SetKeypadState(keys);
			main_.Update();
			strings_ = new List<string>(FormManager.GetInstance().graphics_.strings_);
			return strings_;
		}

		// A key down for one frame, then ten frames, as the host's commands.
		public void Press(int keys, int after = 10)
		{
			Frame(keys);
			for (int i = 0; i < after; i++)
			{
				Frame();
			}
		}

		public void Keys(params int[] keys)
		{
			foreach (int k in keys)
			{
				Press(k);
			}
		}

		public bool WaitFor(string text, int frames = 300)
		{
			for (int i = 0; i < frames && main_.HasForms(); i++)
			{
				if (Frame().Exists(s => s.Contains(text)))
				{
					return true;
				}
				Thread.Sleep(2);
			}
			return false;
		}

		public bool Shows(string text)
		{
			return strings_.Exists(s => s.Contains(text));
		}

		public string Screen()
		{
			return string.Join("\n", strings_) + "\n--\n" + out_;
		}

		public void Dispose()
		{
			if (server_ != null)
			{
				server_.Stop();
			}
			Console.SetOut(new StreamWriter(Console.OpenStandardOutput()) { AutoFlush = true });
		}
	}
}
