// The host: the engine's part, which creates Main, calls Start() once and Update() per frame, driven by
// commands on standard input, and prints the text of every frame that differs from the one before.
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading;
using bririlin.unity.ui;
using panel;
using surface;

namespace host
{
	public static class Program
	{
		private static readonly Dictionary<string, int> keys_ = new Dictionary<string, int> {
			{ "LEFT", Canvas.KEY_LEFT }, { "UP", Canvas.KEY_UP }, { "RIGHT", Canvas.KEY_RIGHT },
			{ "DOWN", Canvas.KEY_DOWN }, { "B", Canvas.KEY_B }, { "SOFT1", Canvas.KEY_SOFT1 },
			{ "SOFT2", Canvas.KEY_SOFT2 }, { "BACK", Canvas.KEY_BACK }, { "POUND", 1 << 11 },
		};
		private static main.Main main_;
		private static int frame_;
		private static List<string> last_ = new List<string>();

		public static void Main(string[] args)
		{
			Dialog.answer_ = AnswerDialog;
			main_ = new main.Main();
			main_.Start();
			string line;
			while (main_.HasForms() && (line = Console.ReadLine()) != null)
			{
				line = line.Trim();
				if (line.Length == 0)
				{
					continue;
				}
				Console.WriteLine("== " + line);
				if (line == "quit")
				{
					break;
				}
				Run(line);
			}
		}

		private static void Run(string line)
		{
			string[] words = line.Split(' ', StringSplitOptions.RemoveEmptyEntries);
			int mask = Keys(words[0]);
			if (mask >= 0 && words.Length == 1)
			{
				Frames(mask, 1);
				Frames(0, 10);
			}
			else if (words[0] == "hold" && words.Length == 3 && Keys(words[1]) >= 0)
			{
				Frames(Keys(words[1]), int.Parse(words[2]));
			}
			else if (words[0] == "wait" && words.Length == 2)
			{
				Frames(0, int.Parse(words[1]));
			}
			else if (words[0] == "tap" && words.Length == 3)
			{
				GameView.GetInstance().Tap(int.Parse(words[1]), int.Parse(words[2]));
				Frames(0, 10);
			}
			else if (words[0] == "type")
			{
				MainPanel.Answer(line.Length > 5 ? line.Substring(5) : null);
				Frames(0, 10);
			}
			else
			{
				Console.Error.WriteLine("unknown command: " + line);
			}
		}

		// The mask of keys joined with '+', or -1 when a name is not a key.
		private static int Keys(string names)
		{
			int mask = 0;
			foreach (string name in names.Split('+'))
			{
				if (!keys_.TryGetValue(name.ToUpperInvariant(), out int key))
				{
					return -1;
				}
				mask |= key;
			}
			return mask;
		}

		private static void Frames(int keys, int count)
		{
			for (int i = 0; i < count && main_.HasForms(); i++)
			{
				// While the text-entry panel is open it has the keys, not the game.
				Canvas.GetInstance().SetKeypadState(MainPanel.IsOpen() ? 0 : keys);
				main_.Update();
				frame_++;
				List<string> strings = FormManager.GetInstance().graphics_.strings_;
				if (!strings.SequenceEqual(last_))
				{
					Console.WriteLine("-- frame " + frame_);
					foreach (string s in strings)
					{
						Console.WriteLine(s);
					}
					last_ = new List<string>(strings);
				}
				// The boot loads on its own thread; a 5 ms frame lets `wait 300` cover it.
				Thread.Sleep(5);
			}
		}

		// A blocking dialog takes the next line as its answer: B 0, SOFT2 or BACK 1, a number itself, else 0.
		private static int AnswerDialog()
		{
			string line = Console.ReadLine();
			if (line == null)
			{
				return 0;
			}
			line = line.Trim();
			Console.WriteLine("== " + line);
			string first = line.Split(' ', '+')[0].ToUpperInvariant();
			if (int.TryParse(first, out int n))
			{
				return n;
			}
			return first == "SOFT2" || first == "BACK" ? 1 : 0;
		}
	}
}
