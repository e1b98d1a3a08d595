using System;
using java.lang;
using java.util;
using bririlin.unity.form;
using bririlin.unity.io;
using bririlin.unity.ui;
using bririlin.unity.util;
using form;
using game;
using system.friend;

namespace main
{
	public partial class AppData
	{
		internal static AppData instance_;

		public static AppData GetInstance()
		{
			if (instance_ == null)
			{
				instance_ = new AppData();
			}
			return instance_;
		}

		public static int ERR_FORM_LINE;
		public static string SITE_URL = "https://site.example/";
		public static string[] TALK_MESSAGE;
		/// <summary>
		/// Indexed by IsPushSoftLabel and the forms' SetLabels. Entries that are empty strings can
		/// never count as pushed.
		/// </summary>
		public static string[] softLabels_ = {
			"", "菜单", "地图", "返回", "决定", "系统", "关闭", "保存", "按需求", "按材料", "按价格",
			"", "", "", "", "", "", "", "", "", "", "", "", "交易"
		};
		// Data file k of the download holds records datFileHead_[k] up to datFileHead_[k + 1] - 1 of store 1.
		public static string[] strDatFileName_ = { "dat0", "dat1", "dat2" };
		public static int[] datFileHead_ = { 0, 10, 20, 30 };
		public static string[][] RSFILENAMESS = {
			new string[0],
			new string[] { "", "", "", "", "", "", "", "", "", "", "", "", "", "", "sound" }
		};
		/// <summary>
		/// Built once, in StartGame, from the country count.
		/// </summary>
		public static int[][][] COUNTRY_CHARACTER;
		public const int MAPVIEW_Y = 20;
		public const int MAPVIEW_WIDTH = 240;
		public const int MAPVIEW_HEIGHT = 220;
		public const int RESCOM_SEB_STRENGTH = 40;
		private const int RESCOM_SEB_ICON = 3;
		private const int RESCOM_SEB_NUMBER = 4;
		/// <summary>
		/// Item ids below 5 are materials, kept in materialStocks_. Commodities start at id 5 and
		/// are stocked in the port's store chips.
		/// </summary>
		private const int MATERIALS = 5;

		public static int Clamp(int value, int min, int max)
		{
			// When min is greater than max, max wins: Clamp(5, 0, -1) returns -1.
			return System.Math.Min(System.Math.Max(value, min), max);
		}

		public static long Clamp(long value, long min, long max)
		{
			return System.Math.Min(System.Math.Max(value, min), max);
		}

		public static int ClampMax(int value, int max)
		{
			return System.Math.Min(value, max);
		}

		public static long ClampMax(long value, long max)
		{
			return System.Math.Min(value, max);
		}

		public static int ClampMin(int value, int min)
		{
			return System.Math.Max(value, min);
		}

		public static string CommaSeparate(long value)
		{
			// Groups thousands with the current culture's separator, so 30000 prints as 30,000
			// under a comma culture.
			return value.ToString("#,0");
		}

		public int[] transformIsometricView_ = new int[2];
		public Vector ships_ = new Vector();
		public Vector humans_ = new Vector();
		public Vector mapModeCountryObjects_ = new Vector();
		public Vector popupMessages_ = new Vector();
		public int[] mapModeSelectObject_;
		public int mapModeCountryObjectsUpdateWait_;
		public int mapModeCursorX_ = MAPVIEW_WIDTH / 2;
		public int mapModeCursorY_ = MAPVIEW_Y + 80;
		public int flagFrame_;
		public int offscreenCamX_;
		public Country[] countries_;
		public Enemy[] enemies_;
		public Item[] items_;
		public Ship[] shipModels_;
		public Character[] characters_;
		public EventData[] eventData_;
		public ChipModel[] chipModels_;
		public int[] sortChipModels_;
		public TerminalData[] terminals_;
		public MapChip[][][] terminalChips_;
		public int[][] terminalArrivePoints_;
		public Enterprise[] enterprise_;
		public Tutorial[] tutorials_;
		public int[] demandList_;
		public Port port_;
		public SaveRecord save_;
		public SaveRecord sysSave_;
		public Canvas canvas_ = Canvas.GetInstance();
		public ResourceManager resMap_;
		public ResourceManager resCom_;
		public ResourceManager resBattleSeb_;
		public ResourceManager resBattleImg_;
		public ResourceManager resCountry_;
		public ResourceManager resHuman_;
		public ResourceManager resSound_;
		public int[] materialCountry_;
		public int[][] commoditySlot_;
		public int[] materialStocks_;
		public int[] materialConfig_;
		public int[] buyShipCount_;
		public bool[] findItems_;
		public bool[] findTerminals_;
		public bool[] findShips_;
		public bool[] researchItems_;
		public GameForm frmGame_;
		public FormBase frmTitle_;
		public string[] manualTexts_;
		public int[] newsTypes_;
		public string[] newsTitles_;
		public string[] newsTexts_;
		public string[] eventMsgs_;
		private System.Random random_ = new System.Random();

		public int TransformIsometricViewX(int topX, int topY)
		{
			return topX - topY;
		}

		public int Random(int max)
		{
			// Returns 0 to max−1. A negative max makes System.Random.Next throw.
			return random_.Next(max);
		}

		public int GetItemsNum(int[] items)
		{
			int num = 0;
			// A null array counts as 0 items.
			for (int i = 0; items != null && i < items.Length; i++)
			{
				num += items[i];
			}
			return num;
		}

		public void DrawIcon(Graphics g, int x, int y, int icon)
		{
			resCom_.seb[RESCOM_SEB_ICON].DrawFrame(g, x, y, resCom_.img, icon);
		}

		public void DrawTextLayout(Graphics g, string text, int x, int y, int width, int height, int color, int fontSize, int lineStep)
		{
			TextLayout tl = new TextLayout();
			tl.SetSize(width, height);
			tl.SetColor(color);
			tl.SetText(text);
			tl.Flush();
			tl.Draw(g, x, y);
		}

		public void DrawNumImage(Graphics g, int seb, int num, int x, int y, int align)
		{
			// Each decimal digit is drawn as a frame of the number sprite, 6 pixels apart: 305
			// draws frames 3, 0 and 5 at x, x+6 and x+12.
			string digits = num.ToString();
			for (int i = 0; i < digits.Length; i++)
			{
				resCom_.seb[RESCOM_SEB_NUMBER].DrawFrame(g, x + i * 6, y, resCom_.img, digits[i] - '0');
			}
		}

		// Draws the part num/den of the seb's frame from its left edge (a gauge).
		public void DrawSeb(Graphics g, int x, int y, Seb seb, Image[] img, int frame, int num, int den)
		{
			int[] sp = seb.GetSprite(frame, 0);
			// Only the width is scaled: a 40-pixel frame at 3/4 draws 30 pixels. den must not be
			// 0, or the integer division throws.
			g.DrawImage(img[sp[1]], x, y, sp[2], sp[3], sp[4] * num / den, sp[5]);
		}

		public void DrawHuman(Graphics g, int x, int y, int resourceId, int direction, int frame)
		{
			resHuman_.seb[direction].DrawFrame(g, x, y, resHuman_.img, frame);
		}

		public bool IsTopForm(FormBase form)
		{
			return FormManager.GetInstance().GetTopForm() == form;
		}

		// rect gets the part of the second rectangle that lies in the first.
		public void GetContainRect(int x1, int y1, int w1, int h1, int x2, int y2, int w2, int h2, int[] rect)
		{
			// Intersection of the two rectangles. For (0,0,10,10) and (5,5,10,10) it gives
			// 5,5,5,5; with no overlap the width or height is 0 or negative.
			rect[0] = System.Math.Max(x1, x2);
			rect[1] = System.Math.Max(y1, y2);
			rect[2] = System.Math.Min(x1 + w1, x2 + w2) - rect[0];
			rect[3] = System.Math.Min(y1 + h1, y2 + h2) - rect[1];
		}

		public void PlaySe(int se)
		{
			// Nothing plays before the sounds are loaded or when the index is out of range.
			if (resSound_ != null && se >= 0 && se < resSound_.sound.Length)
			{
				SoundPlayer.GetInstance().Play(resSound_.sound[se]);
			}
		}

		public void PlayBgm(int bgm)
		{
			// BGM mode 1 plays no music.
			if (sysSave_.ints[3] == 0)
			{
				// The BGM number goes through PlaySe, so it indexes the same sound array.
				PlaySe(bgm);
			}
		}

		public int GetGameBGM()
		{
			return 1;
		}

		// The soft label showing softLabels_[index] is pushed when the soft key under it goes down; the
		// back key pushes the label that reads "back".
		public bool IsPushSoftLabel(int index)
		{
			// Only the top form's labels count, and they are matched by string equality. With
			// GameForm in port view, IsPushSoftLabel(2) is true on a SOFT2 pulse, because its
			// right label is softLabels_[2].
			MyFormBase top = FormManager.GetInstance().GetTopForm() as MyFormBase;
			string label = softLabels_[index];
			if (top == null || label.Length == 0)
			{
				return false;
			}
			bool left = label == top.softLabel_[0], right = label == top.softLabel_[1];
			return (left && canvas_.CheckKeyPulse(Canvas.KEY_SOFT1)) || (right && canvas_.CheckKeyPulse(Canvas.KEY_SOFT2))
				|| (index == 3 && (left || right) && canvas_.CheckKeyPulse(Canvas.KEY_BACK));
		}

		public bool IsPushSoftLabel(int index, int key)
		{
			// Also accepts a direct pulse of the given key, whatever the labels show.
			return IsPushSoftLabel(index) || canvas_.CheckKeyPulse(key);
		}

		// The events already run are bits of sysSave_.ints[16] and [17].
		public bool CheckAlreadyEvent(int id)
		{
			// Event id 40 is bit 8 of ints[17] (40/32 = 1, 40%32 = 8), so ids 0..63 fit in the two
			// ints.
			return BitUtil.Check(sysSave_.ints[16 + id / 32], 1 << (id % 32));
		}

		public bool ExecEvent(int id, string arg)
		{
			// The event is flagged and the system record saved before its form is pushed. The kind
			// then chooses a talk, event-pages or news form.
			sysSave_.ints[16 + id / 32] |= 1 << (id % 32);
			SaveSystem();
			EventData ev = eventData_[id];
			SubForm form;
			if (ev.kind_ == 0)
			{
				form = SubForm.MakeTalkForm(ev.index_, arg);
			}
			else if (ev.kind_ == 1)
			{
				form = SubForm.MakeEvent(eventMsgs_[ev.index_], arg);
				form.SetEvent(0);
			}
			else
			{
				form = SubForm.MakeNews(ev.index_, arg);
			}
			return FormManager.GetInstance().Push(form);
		}

		public int[] IntegerVectorToIntAry(Vector v)
		{
			int[] ary = new int[v.Size()];
			for (int i = 0; i < ary.Length; i++)
			{
				// Each element must be a JInteger, or the cast throws.
				ary[i] = ((JInteger)v.ElementAt(i)).IntValue();
			}
			return ary;
		}

		// Materials are kept in materialStocks_, commodities in the stores of the port.
		public int GetStock(int id)
		{
			// Commodities have no central count: they are summed over every chip that has a stock
			// array.
			if (id < MATERIALS)
			{
				return materialStocks_[id];
			}
			int stock = 0;
			foreach (MapChip[] row in port_.chips_)
			{
				foreach (MapChip chip in row)
				{
					if (chip != null && chip.stocks_ != null)
					{
						stock += chip.stocks_[id];
					}
				}
			}
			return stock;
		}

		public long GetHighScore()
		{
			// ints[7] holds the high 32 bits and ints[8] the low ones. The uint cast stops sign
			// extension, so 5,000,000,000 is stored as 1 and 705,032,704 and read back whole.
			return ((long)sysSave_.ints[7] << 32) | (uint)sysSave_.ints[8];
		}

		public void SetHighScore(long score)
		{
			sysSave_.ints[7] = sysSave_.ints[9] = (int)(score >> 32);
			// The score is written to ints[9] and ints[10] as well, but it is read back only from
			// 7 and 8.
			sysSave_.ints[8] = sysSave_.ints[10] = (int)score;
		}

		public int GetResearchRatio()
		{
			// Values above 100 count as 100.
			return ClampMax(save_.ints[6], 100);
		}

		public void AddTicket(int num)
		{
			save_.ints[1] += num;
		}

		public void InitSystemSaveData()
		{
			// The arguments give the sizes of the ints, lngs, strs and pros arrays, as their use
			// in this class shows.
			sysSave_ = new SaveRecord(20, 0, 1, 1);
			sysSave_.ints[0] = 106;
			// Both volumes start at step 3, which LoadSystem turns into 3 × 51 = 153.
			sysSave_.ints[4] = 3;
			sysSave_.ints[5] = 3;
			sysSave_.strs[0] = string.Empty;
			sysSave_.pros[0] = new SaveRecord(0, 0, 0, 0);
		}

		public bool LoadSystem()
		{
			try
			{
				// Any failure to read or parse counts as no system data, and the method returns
				// false.
				sysSave_ = SaveRecord.FromBytes(RecordStore.ReadRecord(0, 0));
			}
			catch (System.Exception)
			{
				sysSave_ = null;
			}
			if (sysSave_ == null)
			{
				return false;
			}
			// The saved keypad style and volumes (steps 0..5) reach the pad and the sound player, as the settings
			// screen sets them.
			surface.GamePad.GetInstance().mode_ = sysSave_.ints[15];
			for (int channel = 0; channel < 2; channel++)
			{
				// Step 5 gives 255, and step 0 both sets volume 0 and mutes the channel.
				SoundPlayer.GetInstance().SetVolume(channel, sysSave_.ints[4 + channel] * 51);
				SoundPlayer.GetInstance().SetMute(channel, sysSave_.ints[4 + channel] == 0);
			}
			return true;
		}

		public void SaveSystem()
		{
			WriteRecord(0, sysSave_.ToBytes());
		}

		private void WriteRecord(int index, byte[] data)
		{
			// The store is closed in finally, so it is released even when writing fails.
			RecordStore rs = RecordStore.OpenRecordStore(0);
			try
			{
				rs.SetRecord(index, data);
			}
			finally
			{
				rs.CloseRecordStore();
			}
		}

		// The game is saved in record 1 of store 0: save_ with the state of the port, the countries, the
		// ships and the lists in its pros.
		public bool HasSaveGame()
		{
			try
			{
				// Any read or parse failure counts as no save.
				return SaveRecord.FromBytes(RecordStore.ReadRecord(0, 1)) != null;
			}
			catch (System.Exception)
			{
				return false;
			}
		}

		public void DeleteGame()
		{
			// The record is overwritten with one zero byte, not removed.
			WriteRecord(1, new byte[1]);
		}

		public void NewGame()
		{
			// lngs[0] is the money, drawn as "G" by GameForm, and starts at 30000. ints[0], the
			// day, starts at 0. ints[13] is the number of commodity slots.
			save_ = new SaveRecord(64, 4, 2, 0);
			save_.lngs[0] = 30000;
			save_.ints[5] = -1;
			save_.ints[13] = 3;
			save_.ints[31] = -1;
			save_.strs[0] = MyFormBase.LT("港主");
			// LoadTables does not fill items_, shipModels_ or terminals_, so they must already be
			// loaded when a new game starts.
			LoadTables();
			findItems_ = new bool[items_.Length];
			researchItems_ = new bool[items_.Length];
			for (int i = 0; i < items_.Length; i++)
			{
				// Items that need research funds stay hidden until they are researched; all other
				// items are known from the start.
				researchItems_[i] = items_[i].researchFunds_ > 0;
				findItems_[i] = !researchItems_[i];
			}
			findShips_ = new bool[shipModels_.Length];
			for (int i = 0; i < findShips_.Length; i++)
			{
				findShips_[i] = true;
			}
			findTerminals_ = new bool[terminals_.Length];
			for (int i = 0; i < findTerminals_.Length; i++)
			{
				findTerminals_[i] = true;
			}
			buyShipCount_ = new int[shipModels_.Length];
			materialStocks_ = new int[MATERIALS];
			materialStocks_[0] = 20;
			materialConfig_ = new int[MATERIALS * 3];
			for (int i = 0; i < MATERIALS; i++)
			{
				// Three ints per material. The second and third start at 10 and the first at 0, so
				// for material 2 the indices are 6, 7 and 8.
				materialConfig_[i * 3 + 1] = materialConfig_[i * 3 + 2] = 10;
			}
			// Each slot is {item id, flag}, with -1 as the id of an empty slot.
			commoditySlot_ = new int[save_.ints[13]][];
			for (int i = 0; i < commoditySlot_.Length; i++)
			{
				commoditySlot_[i] = new int[] { -1, 0 };
			}
			// The first commodity on sale starts in slot 0 with some stock in the first commodity store.
			for (int i = MATERIALS; i < items_.Length && commoditySlot_[0][0] == -1; i++)
			{
				if (items_[i].type_ != 1 && findItems_[i])
				{
					commoditySlot_[0] = new int[] { i, 1 };
					MapChip store = FindChip(true);
					if (store != null)
					{
						store.GetStocks()[i] = 10;
					}
				}
			}
			StartGame();
		}

		private MapChip FindChip(bool commodityStore)
		{
			// Searches row by row and returns the first chip that has a model whose store kind
			// matches.
			foreach (MapChip[] row in port_.chips_)
			{
				foreach (MapChip chip in row)
				{
					if (chip != null && chip.GetModel() != null && chip.GetModel().IsCommodityStore() == commodityStore)
					{
						return chip;
					}
				}
			}
			return null;
		}

		// Reads the tables that a game changes afresh, so that a new game or a load starts from the data.
		private void LoadTables()
		{
			// countries_ and enemies_ are rebuilt in place at their existing lengths: extra rows
			// are ignored, and too few rows throw. Country reads items_, so items_ must be loaded
			// first.
			JarInflater inflater = new JarInflater(RecordStore.ReadRecord(1, 29));
			string[] rows = StringUtil.LoadStringArray(inflater, "countries.txt");
			for (int i = 0; i < countries_.Length; i++)
			{
				countries_[i] = new Country(i, rows[i]);
			}
			rows = StringUtil.LoadStringArray(inflater, "enemies.txt");
			for (int i = 0; i < enemies_.Length; i++)
			{
				enemies_[i] = new Enemy(i, rows[i]);
			}
			inflater.Close();
			inflater = new JarInflater(RecordStore.ReadRecord(1, 2));
			port_ = new Port();
			port_.Init(inflater);
			inflater.Close();
			materialCountry_ = new int[MATERIALS];
			for (int m = 0; m < MATERIALS; m++)
			{
				// Countries are scanned from the last down, so the lowest-numbered seller wins. If
				// countries 2 and 5 both sell material 1, materialCountry_[1] is 2. A material
				// that no country sells keeps 0.
				for (int c = countries_.Length - 1; c >= 0; c--)
				{
					if (countries_[c].product_[m] == 100)
					{
						materialCountry_[m] = c;
					}
				}
			}
			// Ships, humans, popups and the map selection are reset, so nothing from a previous
			// game carries over.
			ships_ = new Vector();
			humans_ = new Vector();
			popupMessages_.RemoveAllElements();
			mapModeSelectObject_ = null;
		}

		private void StartGame()
		{
			if (COUNTRY_CHARACTER == null)
			{
				// Per country the figures of its people and of its essayists, and one extra row.
				COUNTRY_CHARACTER = new int[countries_.Length + 1][][];
				for (int i = 0; i < COUNTRY_CHARACTER.Length; i++)
				{
					// Country 0 gets {1,2},{5} and country 3 gets {4,1},{5}; the extra last row is
					// made the same way.
					COUNTRY_CHARACTER[i] = new int[][] { new int[] { i % 4 + 1, (i + 1) % 4 + 1 }, new int[] { 5 } };
				}
			}
			// Only resMap_ is checked, so all three resources are loaded together once per run.
			if (resMap_ == null)
			{
				resMap_ = new ResourceManager(null, null, null, null, null, null, null);
				resMap_.Load(RecordStore.ReadRecord(1, 4), 3);
				resCountry_ = new ResourceManager(null, null, null, null, null, null, null);
				resCountry_.Load(RecordStore.ReadRecord(1, 5), 3);
				resBattleImg_ = new ResourceManager(null, null, null, null, null, null, null);
				resBattleImg_.Load(RecordStore.ReadRecord(1, 13), 3);
			}
			MyFriend.GetInstance().Update();
		}

		public void SaveGame()
		{
			// The order here, port, countries, ships, lists, is the order of the pros indices
			// LoadGame reads.
			save_.pros = new SaveRecord[] { SavePort(), SaveCountries(), SaveShips(), SaveLists() };
			WriteRecord(1, save_.ToBytes());
		}

		public bool LoadGame()
		{
			SaveRecord save = SaveRecord.FromBytes(RecordStore.ReadRecord(0, 1));
			if (save == null)
			{
				return false;
			}
			// save_ is replaced before the tables are reloaded, so LoadLists can read the slot
			// count from save_.ints[13].
			save_ = save;
			LoadTables();
			LoadPort(save.pros[0]);
			LoadCountries(save.pros[1]);
			LoadShips(save.pros[2]);
			LoadLists(save.pros[3]);
			StartGame();
			return true;
		}

		private SaveRecord SavePort()
		{
			MapChip[][] chips = port_.chips_;
			SaveRecord r = new SaveRecord(0, 0, 0, 0);
			// Row-major layout, using the first row's length for the whole grid. Each cell holds
			// its model id, its frame and one stock per item, so a 12×10 port with 20 items takes
			// 120 × 22 = 2640 ints.
			r.ints = new int[chips.Length * chips[0].Length * (2 + items_.Length)];
			int n = 0;
			foreach (MapChip[] row in chips)
			{
				foreach (MapChip chip in row)
				{
					r.ints[n++] = chip.modelId_;
					r.ints[n++] = chip.frame_;
					for (int i = 0; i < items_.Length; i++)
					{
						r.ints[n++] = chip.stocks_ == null ? 0 : chip.stocks_[i];
					}
				}
			}
			return r;
		}

		private void LoadPort(SaveRecord r)
		{
			int n = 0;
			foreach (MapChip[] row in port_.chips_)
			{
				foreach (MapChip chip in row)
				{
					chip.SetModelId(r.ints[n++]);
					chip.SetFrame(r.ints[n++]);
					// GetStocks creates an array for every cell, so after a load every chip has
					// stocks.
					int[] stocks = chip.GetStocks();
					for (int i = 0; i < items_.Length; i++)
					{
						stocks[i] = r.ints[n++];
					}
				}
			}
		}

		/// <summary>
		/// 13 ints per country at offsets n: friendship, route, three enterprise levels, three slot
		/// models and five purchase counts.
		/// </summary>
		private const int COUNTRY_INTS = 8 + MATERIALS;

		private SaveRecord SaveCountries()
		{
			SaveRecord r = new SaveRecord(countries_.Length * COUNTRY_INTS, 0, 0, 0);
			for (int i = 0; i < countries_.Length; i++)
			{
				Country c = countries_[i];
				int n = i * COUNTRY_INTS;
				r.ints[n] = c.friendship_;
				r.ints[n + 1] = c.isOpenedRoute_ ? 1 : 0;
				for (int s = 0; s < 3; s++)
				{
					r.ints[n + 2 + s] = c.enterpriseLevel_[s];
					// A foreign slot holds the model of its enterprise ship, +1 so that 0 is empty.
					r.ints[n + 5 + s] = i == 0 || c.shipSlot_[s] == null ? 0 : c.shipSlot_[s].modelId_ + 1;
				}
				for (int m = 0; m < MATERIALS; m++)
				{
					r.ints[n + 8 + m] = c.purchaseNums_[m];
				}
			}
			return r;
		}

		private void LoadCountries(SaveRecord r)
		{
			for (int i = 0; i < countries_.Length; i++)
			{
				Country c = countries_[i];
				int n = i * COUNTRY_INTS;
				c.friendship_ = r.ints[n];
				c.isOpenedRoute_ = r.ints[n + 1] == 1;
				for (int s = 0; s < 3; s++)
				{
					c.enterpriseLevel_[s] = r.ints[n + 2 + s];
					// A 0 leaves the slot as the tables built it. The player's slots (country 0)
					// are saved as 0 and are filled by LoadShips.
					if (r.ints[n + 5 + s] > 0)
					{
						c.shipSlot_[s] = shipModels_[r.ints[n + 5 + s] - 1].Clone();
						c.shipSlot_[s].homeCountry_ = i;
						c.shipSlot_[s].state_ = 4;
					}
				}
				for (int m = 0; m < MATERIALS; m++)
				{
					c.purchaseNums_[m] = r.ints[n + 8 + m];
				}
			}
		}

		/// <summary>
		/// The order of the 11 fields is the array built in SaveShips.
		/// </summary>
		private const int SHIP_INTS = 11;

		private SaveRecord SaveShips()
		{
			SaveRecord r = new SaveRecord(ships_.Size() * SHIP_INTS, 0, ships_.Size(), 0);
			Ship[] slot = countries_[0].shipSlot_;
			for (int i = 0; i < ships_.Size(); i++)
			{
				Ship s = (Ship)ships_.ElementAt(i);
				// The second field is the ship's index in the player's slots, or -1 when it has
				// none.
				int[] v = { s.modelId_, Array.IndexOf(slot, s), s.state_, s.hp_, s.tour_, s.auto_ ? 1 : 0, s.autoCountry_, s.reservedDestroy_ ? 1 : 0, s.homeCountry_, s.tourMode_, s.enemy_ };
				Array.Copy(v, 0, r.ints, i * SHIP_INTS, SHIP_INTS);
				r.strs[i] = s.name_;
			}
			return r;
		}

		private void LoadShips(SaveRecord r)
		{
			// The ship count is taken from the names, one per ship.
			for (int i = 0; i < r.strs.Length; i++)
			{
				int n = i * SHIP_INTS;
				// Clone gives fresh, empty stocks and passengers, and terminal_ is not saved, so
				// these start over after a load.
				Ship s = shipModels_[r.ints[n]].Clone();
				s.name_ = r.strs[i];
				s.state_ = r.ints[n + 2];
				s.hp_ = r.ints[n + 3];
				s.tour_ = r.ints[n + 4];
				s.auto_ = r.ints[n + 5] == 1;
				s.autoCountry_ = r.ints[n + 6];
				s.reservedDestroy_ = r.ints[n + 7] == 1;
				s.homeCountry_ = r.ints[n + 8];
				s.tourMode_ = r.ints[n + 9];
				s.enemy_ = r.ints[n + 10];
				if (r.ints[n + 1] >= 0)
				{
					countries_[0].shipSlot_[r.ints[n + 1]] = s;
				}
				ships_.AddElement(s);
			}
		}

		private SaveRecord SaveLists()
		{
			SaveRecord r = new SaveRecord(0, 0, 0, 0);
			System.Collections.Generic.List<int> v = new System.Collections.Generic.List<int>();
			// The layout is four flag arrays, then existence and hp for each enemy, then material
			// stocks, material settings, ship purchase counts and the commodity slot pairs. The
			// lengths come from the tables, so LoadLists must rebuild each array at the same size.
			foreach (bool[] flags in new bool[][] { findItems_, researchItems_, findShips_, findTerminals_ })
			{
				foreach (bool f in flags) v.Add(f ? 1 : 0);
			}
			foreach (Enemy e in enemies_)
			{
				v.Add(e.exist_ ? 1 : 0);
				v.Add(e.hp_);
			}
			v.AddRange(materialStocks_);
			v.AddRange(materialConfig_);
			v.AddRange(buyShipCount_);
			foreach (int[] slot in commoditySlot_) v.AddRange(slot);
			r.ints = v.ToArray();
			return r;
		}

		private void LoadLists(SaveRecord r)
		{
			int n = 0;
			findItems_ = new bool[items_.Length];
			researchItems_ = new bool[items_.Length];
			findShips_ = new bool[shipModels_.Length];
			findTerminals_ = new bool[terminals_.Length];
			foreach (bool[] flags in new bool[][] { findItems_, researchItems_, findShips_, findTerminals_ })
			{
				for (int i = 0; i < flags.Length; i++) flags[i] = r.ints[n++] == 1;
			}
			foreach (Enemy e in enemies_)
			{
				e.exist_ = r.ints[n++] == 1;
				e.hp_ = r.ints[n++];
			}
			materialStocks_ = new int[MATERIALS];
			materialConfig_ = new int[MATERIALS * 3];
			buyShipCount_ = new int[shipModels_.Length];
			foreach (int[] ary in new int[][] { materialStocks_, materialConfig_, buyShipCount_ })
			{
				Array.Copy(r.ints, n, ary, 0, ary.Length);
				n += ary.Length;
			}
			// The slot count comes from save_.ints[13] and must equal the count that was saved, or
			// the pairs are read from the wrong place.
			commoditySlot_ = new int[save_.ints[13]][];
			for (int i = 0; i < commoditySlot_.Length; i++, n += 2)
			{
				commoditySlot_[i] = new int[] { r.ints[n], r.ints[n + 1] };
			}
		}
	}
}
