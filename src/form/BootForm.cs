/*
 * Runs the startup sequence as a form with two sides. The form's Init prepares the system save
 * data and a small loading animation, sets the boot state and then starts a worker thread whose
 * Run moves the form through boot counting, optional registration and loading of all game data and
 * resources. Update and Draw run on the form loop, read the shared state_, frame_, loadCnt_ and
 * loadMax_ fields and show a progress box or error dialog. From the finish state they hand control
 * to the title form or a version-up step.
 */
using game;
using java.io;
using java.lang;
using java.util;
using bririlin.common.cfg;
using bririlin.unity.io;
using bririlin.unity.ui;
using bririlin.unity.util;
using main;

namespace form
{
	/// <summary>
	/// A form that also serves as its own worker-thread body: Init hands this object to a JThread,
	/// which then calls Run.
	/// </summary>
	public class BootForm : MyFormBase, JRunnable
	{
		public BootForm() : base(0)
		{
		}

		public override string ToString()
		{
			return "BootForm:" + state_;
		}

		// State constants
		private const int STATE_BOOT = 0;
		private const int STATE_DOWNLOAD = 1;
		private const int STATE_LOAD = 2;
		private const int STATE_REGIST = 3;
		private const int STATE_ERROR = 4;
		private const int STATE_FINISH = 5;
		private const int STATE_VERSIONUP = 6;

		/// <summary>
		/// Step in frames between added dots in the animated status text drawn by Draw.
		/// </summary>
		private const int WAIT = 4;
		/// <summary>
		/// Index into resLoad_.seb of the sprite animation that LoadBox draws and Update advances.
		/// </summary>
		private const int RESLOAD_SEB_LOAD = 0;
		/// <summary>
		/// One pair of soft-label indices per state constant, indexed by ChangeState, so a state
		/// value must be 0 to 6.
		/// </summary>
		private static readonly int[][] softLabels_ = new int[][] {
			new int[2], new int[2], new int[2], new int[2], new int[2], new int[2], new int[2]
		};

		/// <summary>
		/// Animation counter kept in 0..15 by Update and reset to 0 by every ChangeState.
		/// </summary>
		private int frame_;
		/// <summary>
		/// Progress bar numerator and denominator, written by the worker thread and read by Draw;
		/// LoadBox draws no bar while loadMax_ is 0.
		/// </summary>
		private int loadMax_;
		private int loadCnt_;
		/// <summary>
		/// Response bytes from registration; stays null unless the registration step succeeded, and
		/// then decides the version-up check in Update.
		/// </summary>
		private byte[] regist_;
		/// <summary>
		/// Dialog pushed in the error state; once it is set, the next error pass in Update removes
		/// every form.
		/// </summary>
		private SubForm dialog_;
		private ResourceManager resLoad_;

		/// <summary>
		/// Message shown by the error dialog, set just before a change to STATE_ERROR.
		/// </summary>
		private string error_;
		private int state_;
		private System.Exception e_;
		private string errorInfo_;
		private string errorException_;
		/// <summary>
		/// Wall-clock time in milliseconds up to which loading-state animation steps have been
		/// counted; 0 means not yet started.
		/// </summary>
		private long lastTime_;
		/// <summary>
		/// Worker thread running Run; Run clears it in its finally block when it ends, whatever the
		/// outcome.
		/// </summary>
		private JThread th_;

		/// <summary>
		/// Sets up shared singletons and the loading animation before starting the worker, since
		/// Update and Draw use resLoad_ and state_ straight away.
		/// </summary>
		public override bool Init()
		{
			base.Init();

			apdat_ = AppData.GetInstance();
			canvas_ = Canvas.GetInstance();
			formMan_ = FormManager.GetInstance();

			// When no system save can be loaded, InitApp creates the record stores and a default
			// save before anything reads sysSave_.
			if (apdat_.LoadSystem() == false)
			{
				InitApp();
			}

			canvas_.SetKeyRepeatInterval(10);
			canvas_.SetKeyDoubleInterval(4);

			// Loads the loading-screen animation from storage slot 3 file "load.dat"; this is the
			// only resource Draw needs while the worker loads the rest.
			resLoad_ = new ResourceManager(null, null, null, null, null, null, null).SetRecordNameBits(0);
			byte[] sd = Storage.Read(3, false, "load.dat");
			resLoad_.Load(sd, 3);
			Graphics.SetAutoTextLayout(true);

			// The state is set before the thread starts so Run is sure to see STATE_BOOT.
			ChangeState(STATE_BOOT);
			error_ = null;
			regist_ = null;
			th_ = new JThread(this);
			th_.Start();

			return true;
		}

		/// <summary>
		/// Drives animation timing and acts on the states Run leaves behind: error, version up and
		/// finish.
		/// </summary>
		public override bool Update()
		{
			base.Update();

			// Advances the loading animation each tick; after Finish has nulled resLoad_ this step
			// is skipped.
			if (resLoad_ != null)
			{
				resLoad_.seb[RESLOAD_SEB_LOAD].Frame();
			}

			// While loading, the loop runs at 60 fps but frame_ is tied to wall time, one step per
			// 50 ms, so the speed is the same as at 20 fps.
			if (state_ == STATE_LOAD)
			{
				SetFrameRate(60, -1, false);
				if (lastTime_ == 0)
				{
					lastTime_ = JSystem.CurrentTimeMillis();
				}
				// Example: 130 ms since lastTime_ gives cnt 2, frame_ moves on 2 and lastTime_
				// moves on 100 ms, carrying the remaining 30 ms. A gap of 550 ms or more (cnt over
				// 10) only resets lastTime_, with no jump.
				int cnt = (int)((JSystem.CurrentTimeMillis() - lastTime_) / 50);
				if (cnt > 10)
				{
					lastTime_ = JSystem.CurrentTimeMillis();
				}
				else if (cnt > 0)
				{
					frame_ = (frame_ + cnt) % 16;
					lastTime_ += cnt * 50;
				}
			}
			else
			{
				SetFrameRate(20, -1, false);
				frame_ = (frame_ + 1) % 16;
			}

			// When the keypad state has bit 2048 set, an error report built from errorInfo_ and
			// errorException_ is sent before all forms are removed.
			if (state_ == STATE_ERROR)
			{
				// The first pass pushes the dialog and returns; a later pass with dialog_ set ends
				// the app.
				if (dialog_ != null)
				{
					if ((canvas_.GetKeypadState() & 2048) != 0)
					{
						apdat_.SendSaveData("ERR[" + errorInfo_ + ":" + errorException_ + "]", true);
					}
					return formMan_.RemoveAllForms();
				}
				else if (apdat_.resCom_ != null)
				{
					// With common resources loaded, a SubForm dialog is used, built differently
					// when Http.GetErrorCode() returns -1.
					if (Http.GetErrorCode() == -1)
					{
						dialog_ = SubForm.MakeNoMymenu(error_);
					}
					else
					{
						dialog_ = SubForm.MakeDialog(error_);
					}
					formMan_.Push(dialog_);
					return true;
				}
				else
				{
					// Without resCom_ (failure before the common resources loaded), a blocking
					// platform Dialog is shown instead and the forms are removed right after it
					// closes.
					if (Http.GetErrorCode() == -1)
					{
						Dialog dialog = new Dialog(3, LT("错误"));
						dialog.SetText(error_);
						// A Show result of 4 from this dialog opens AppData.SITE_URL in the
						// browser.
						if (dialog.Show() == 4)
						{
							Canvas.OpenBrowser(AppData.SITE_URL);
						}
					}
					else
					{
						Dialog dialog = new Dialog(0, LT("错误"));
						dialog.SetText(error_);
						dialog.Show();
						if ((canvas_.GetKeypadState() & 2048) != 0)
						{
							apdat_.SendSaveData("ERR[" + errorInfo_ + ":" + errorException_ + "]", true);
						}
					}
					return formMan_.RemoveAllForms();
				}
			}
			else if (state_ == STATE_VERSIONUP)
			{
				// Reached on the Update after the version-up dialog was pushed in the finish
				// branch.
				Canvas.VersionUp(null);
				return formMan_.RemoveAllForms();
			}
			else if (state_ == STATE_FINISH)
			{
				// regist_ is only set when registration ran this boot, so most boots go straight
				// to the title form.
				if (regist_ == null)
				{
					formMan_.ChangeCurrentForm(apdat_.frmTitle_, false);
				}
				else
				{
					// Line index 1 of the newline-split registration response is parsed as an
					// integer and compared with the same 106 that Run writes into
					// sysSave_.ints[0]; a larger value pushes a dialog and moves to
					// STATE_VERSIONUP.
					string[] pd = StringUtil.Split(JString.New(regist_), "\n");
					if (JInteger.ParseInt(pd[1]) > 106)
					{
						formMan_.Push(SubForm.MakeDialog(LT("进行版本升级")));
						ChangeState(STATE_VERSIONUP);
					}
					else
					{
						formMan_.ChangeCurrentForm(apdat_.frmTitle_, false);
					}
				}
			}

			return true;
		}

		public override void Draw(Graphics g)
		{
			base.Draw(g);

			// Clears the whole 240-pixel-wide game area every frame before the state-specific
			// content.
			g.SetColor(Graphics.GetColorOfRGB(113, 157, 255));
			g.FillRect(0, 0, 240, view_.GetGameHeight());

			if (state_ == STATE_BOOT)
			{
				// nothing
			}
			else if (state_ == STATE_DOWNLOAD)
			{
				string text = LT("初次启动中");
				// Dots follow frame_: 0 to 4 gives none, 5 to 8 one, 9 to 12 two, 13 to 15 three,
				// so the text cycles as frame_ wraps at 16.
				for (int cnt = WAIT; cnt < frame_; cnt += WAIT)
				{
					text += ".";
				}
				LoadBox(g, text, loadCnt_, loadMax_);
			}
			else if (state_ == STATE_LOAD)
			{
				string text = LT("游戏启动中");
				for (int cnt = WAIT; cnt < frame_; cnt += WAIT)
				{
					text += ".";
				}
				LoadBox(g, text, loadCnt_, loadMax_);
			}
			else if (state_ == STATE_REGIST)
			{
				string text = LT("验证中");
				for (int cnt = WAIT; cnt < frame_; cnt += WAIT)
				{
					text += ".";
				}
				LoadBox(g, text, 0, 0);
			}
		}

		public override bool Resume()
		{
			base.Resume();
			return true;
		}

		public override bool Finish()
		{
			base.Finish();

			if (resLoad_ != null)
			{
				resLoad_.Dispose();
			}
			resLoad_ = null;

			return true;
		}

		/// <summary>
		/// Draws the loading animation, an optional progress bar scaled to 72 pixels and a shadowed
		/// status text, all offset by a margin from the game height.
		/// </summary>
		public void LoadBox(Graphics g, string str, int cnt, int num)
		{
			Canvas canvas = Canvas.GetInstance();
			// Example: a game height of 320 gives margin (320 - 240) / 4 = 20, and sprite index 1
			// is drawn at y offset 80 so it sits at the bottom.
			int margin = (view_.GetGameHeight() - 240) / 4;
			Image[] imgs = resLoad_.img;
			int nowFrame = frame_ % resLoad_.seb[RESLOAD_SEB_LOAD].GetMaxFrame();
			int[][] sps = resLoad_.seb[RESLOAD_SEB_LOAD].GetSprites(nowFrame);
			for (int cnt2 = 0; cnt2 < sps.Length; cnt2++)
			{
				int[] sp = sps[cnt2];
				// Sprite entries whose image index is negative are skipped.
				if (sp[1] < 0)
				{
					continue;
				}
				int y = margin;
				if (cnt2 == 1)
				{
					y = view_.GetGameHeight() - 240;
				}
				g.DrawImage(imgs[sp[1]], sp[6], sp[7] + y, sp[2], sp[3], sp[4], sp[5]);
			}
			// Bar width is cnt * 72 / num; for example 10 of 29 gives 24 pixels, and cnt equal to
			// num gives the full 72. A num of 0, as passed in the registration state, hides the
			// bar.
			if (num > 0)
			{
				g.SetColor(Graphics.GetColorOfRGB(64, 40, 50));
				g.FillRect(58, 130 + margin, cnt * 72 / num, 4);
				g.SetColor(Graphics.GetColorOfRGB(234, 63, 60));
				g.FillRect(58, 129 + margin, cnt * 72 / num, 1);
				g.SetColor(Graphics.GetColorOfRGB(235, 82, 80));
				g.FillRect(58, 130 + margin, cnt * 72 / num, 1);
				g.SetColor(Graphics.GetColorOfRGB(235, 110, 107));
				g.FillRect(58, 131 + margin, cnt * 72 / num, 1);
				g.SetColor(Graphics.GetColorOfRGB(237, 139, 138));
				g.FillRect(58, 132 + margin, cnt * 72 / num, 1);
			}
			// Text is drawn twice, dark one pixel lower first, so the light copy above gets a drop
			// shadow.
			g.SetColor(Graphics.GetColorOfRGB(20, 60, 120));
			g.DrawString(str, 58, 110 + margin);
			g.SetColor(Graphics.GetColorOfRGB(240, 240, 240));
			g.DrawString(str, 58, 109 + margin);
		}

		/// <summary>
		/// Updates soft keys, state and frame_ together; it is called from the worker thread as
		/// well as from Update.
		/// </summary>
		private void ChangeState(int state)
		{
			int[] softLabel = softLabels_[state];
			SetSoftLabel(AppData.softLabels_[softLabel[0]], AppData.softLabels_[softLabel[1]], null, null);
			state_ = state;
			frame_ = 0;
		}

		/// <summary>
		/// Creates the record store, opens store 0 and adds five records, closing it even if adding
		/// fails, then writes default system save data.
		/// </summary>
		private void InitApp()
		{
			RecordStore.CreateRecordStore();
			RecordStore rs = null;
			try
			{
				rs = RecordStore.OpenRecordStore(0);
				rs.AddRecord(2048);
				rs.AddRecord(65536 + 4096);
				rs.AddRecord(65536 + 4096);
				rs.AddRecord(65536 + 4096);
				rs.AddRecord(65536 + 4096);
			}
			finally
			{
				if (rs != null)
				{
					rs.CloseRecordStore();
				}
				rs = null;
			}
			apdat_.InitSystemSaveData();
			apdat_.SaveSystem();
		}

		/// <summary>
		/// Worker body: the state checks are consecutive ifs, not else-ifs, so each successful step
		/// sets the next state and falls into the next block in the same call. A failure sets
		/// STATE_ERROR and returns, and the finally block never runs the finish transition.
		/// </summary>
		public void Run()
		{
			loadMax_ = 0;
			loadCnt_ = 0;
			try
			{
				if (state_ == STATE_BOOT)
				{
					try
					{
						// Any stored sysSave_.ints[0] below 106 is raised to 106 and saved.
						if (apdat_.sysSave_.ints[0] < 106)
						{
							apdat_.sysSave_.ints[0] = 106;
							apdat_.SaveSystem();
						}
						// ints[6] counts down once per boot and is saved at once; registration
						// runs only when it reaches 0 or less and Config.REGIST_ENABLE is true.
						apdat_.sysSave_.ints[6]--;
						apdat_.SaveSystem();
						if (apdat_.sysSave_.ints[6] <= 0 && Config.REGIST_ENABLE)
						{
							ChangeState(STATE_REGIST);
						}
						else
						{
							ChangeState(STATE_LOAD);
						}
					}
					catch (System.Exception e)
					{
						if (Config.PRINT)
						{
							Log.Info(e);
						}
						e_ = e;
						errorInfo_ = ToString();
						errorException_ = string.Empty + e_;
						error_ = LT("读取失败了。");
						ChangeState(STATE_ERROR);
						return;
					}
				}
				// Registration failures take their message from apdat_.GetHttpErrorText rather
				// than a fixed string.
				if (state_ == STATE_REGIST)
				{
					try
					{
						regist_ = apdat_.CgiRegist("-1", "0");
						// After a successful registration the countdown goes back to 30, so
						// registration comes again after 30 more boots.
						apdat_.sysSave_.ints[6] = 30;
						apdat_.SaveSystem();
						ChangeState(STATE_LOAD);
					}
					catch (System.Exception)
					{
						error_ = apdat_.GetHttpErrorText();
						ChangeState(STATE_ERROR);
						return;
					}
				}
				// Exception text and ToString output, which includes the current state, are kept
				// in errorInfo_ and errorException_ for the error report that Update may send.
				if (state_ == STATE_LOAD)
				{
					try
					{
						Load();
					}
					catch (System.Exception e)
					{
						if (Config.PRINT)
						{
							Log.Info(e);
						}
						e_ = e;
						errorInfo_ = ToString();
						errorException_ = string.Empty + e_;
						Log.Info(string.Empty + e_, null);
						error_ = LT("读取失败了。");
						ChangeState(STATE_ERROR);
						return;
					}
				}
				// Reached only when every step that ran succeeded; Update then picks the next
				// form.
				ChangeState(STATE_FINISH);
			}
			finally
			{
				th_ = null;
			}
		}

		/// <summary>
		/// Fetches each file in AppData.strDatFileName_ into record store 1, continuing from the
		/// file index saved in sysSave_.ints[2], so an interrupted download goes on where it
		/// stopped.
		/// </summary>
		public void Download()
		{
			string[] fnames = AppData.strDatFileName_;
			var rs = RecordStore.OpenRecordStore(1);
			// Records past the head of the next file to fetch are removed, so a half-written file
			// is dropped and fetched again.
			int lastHead = AppData.datFileHead_[apdat_.sysSave_.ints[2]];
			int num = rs.GetNumRecords() - lastHead;
			for (int cnt = 0; cnt < num; cnt++)
			{
				rs.RemoveLastRecord();
			}
			// Each file adds one step before, one per record and one after, so each file is
			// counted at two plus its record count. The start value counts finished files at two
			// each plus the records already kept.
			loadMax_ = fnames.Length * 2 + 29;
			loadCnt_ = apdat_.sysSave_.ints[2] * 2 + rs.GetNumRecords();
			try
			{
				for (int cnt = apdat_.sysSave_.ints[2]; cnt < fnames.Length; cnt++)
				{
					byte[][] bs = apdat_.PhpDlFile(null, fnames[cnt]);
					loadCnt_++;
					for (int cnt2 = 0; cnt2 < bs.Length; cnt2++)
					{
						rs.AddRecord(bs[cnt2]);
						loadCnt_++;
					}
					loadCnt_++;
					// The file index is saved after each file, so a failure later keeps finished
					// files.
					apdat_.sysSave_.ints[2]++;
					apdat_.SaveSystem();
				}
			}
			finally
			{
				rs.CloseRecordStore();
			}
			// After all files, ints[1] is updated with BitUtil.On(..., 1) and saved.
			apdat_.sysSave_.ints[1] = BitUtil.On(apdat_.sysSave_.ints[1], 1);
			apdat_.SaveSystem();
			JThread.Sleep(100);
		}

		/// <summary>
		/// Rebuilds all game data and shared resources from record store 1 on the worker thread,
		/// disposing any earlier instance before each replacement so that repeated loads do not
		/// hold two copies.
		/// </summary>
		public void Load()
		{
			// loadMax_ of 29 should match the number of loadCnt_ increments below, or the bar
			// stops short of full or runs past it.
			loadMax_ = 29;
			loadCnt_ = 0;
			if (apdat_.resCom_ != null)
			{
				apdat_.resCom_.Dispose();
			}
			apdat_.resCom_ = new ResourceManager(null, null, null, null, null, null, null).SetRecordNameBits(0);
			// Record 0 becomes the common resource set; Update's error handling checks for it.
			apdat_.resCom_.Load(RecordStore.ReadRecord(1, 0), 3);
			loadCnt_++;
			var rs = RecordStore.OpenRecordStore(1);
			// Record 29 holds the archive that the text tables below are read from through
			// JarInflater.
			byte[] datRs = rs.ReadRecord(29);
			rs.CloseRecordStore();
			JarInflater inflater = null;
			try
			{
				inflater = new JarInflater(datRs);
				loadCnt_++;
				string[] commodityLines = StringUtil.LoadStringArray(inflater, "commodities.txt");
				apdat_.items_ = new Item[commodityLines.Length];
				for (int cnt = 0; cnt < apdat_.items_.Length; cnt++)
				{
					apdat_.items_[cnt] = new Item(cnt, commodityLines[cnt]);
				}
				loadCnt_++;
				string[] shipLines = StringUtil.LoadStringArray(inflater, "ships.txt");
				apdat_.shipModels_ = new Ship[shipLines.Length];
				for (int cnt = 0; cnt < shipLines.Length; cnt++)
				{
					apdat_.shipModels_[cnt] = new Ship(shipLines[cnt]);
				}
				loadCnt_++;
				string[] characterLines = StringUtil.LoadStringArray(inflater, "characters.txt");
				apdat_.characters_ = new Character[characterLines.Length];
				for (int cnt = 0; cnt < characterLines.Length; cnt++)
				{
					apdat_.characters_[cnt] = new Character(characterLines[cnt]);
				}
				loadCnt_++;
				// Each stream in this part is closed in its own finally block and the variable
				// reset, so one failed read does not leave an earlier stream open.
				InputStream @is = null;
				try
				{
					@is = inflater.GetInputStream("manual.txt");
					byte[] bs = StreamUtil.Read(@is);
					apdat_.manualTexts_ = StringUtil.Split(JString.New(bs), "|");
				}
				finally
				{
					if (@is != null)
					{
						@is.Close();
					}
					@is = null;
				}
				loadCnt_++;
				try
				{
					@is = inflater.GetInputStream("talk.txt");
					byte[] bs = StreamUtil.Read(@is);
					AppData.TALK_MESSAGE = StringUtil.Split(JString.New(bs), "|");
				}
				finally
				{
					if (@is != null)
					{
						@is.Close();
					}
					@is = null;
				}
				loadCnt_++;
				try
				{
					@is = inflater.GetInputStream("news.txt");
					byte[] bs = StreamUtil.Read(@is);
					// news.txt holds '|'-separated entries whose tab-separated fields are type,
					// title and text; an entry with fewer than three fields throws and ends the
					// whole load.
					string[] str = StringUtil.Split(JString.New(bs), "|");
					apdat_.newsTypes_ = new int[str.Length];
					apdat_.newsTitles_ = new string[str.Length];
					apdat_.newsTexts_ = new string[str.Length];
					for (int cnt = 0; cnt < str.Length; cnt++)
					{
						string[] fields = StringUtil.Split(str[cnt], "\t");
						apdat_.newsTypes_[cnt] = JInteger.ParseInt(fields[0]);
						apdat_.newsTitles_[cnt] = fields[1];
						apdat_.newsTexts_[cnt] = fields[2];
					}
				}
				finally
				{
					if (@is != null)
					{
						@is.Close();
					}
					@is = null;
				}
				loadCnt_++;
				string[] eventLines = StringUtil.LoadStringArray(inflater, "events.txt");
				apdat_.eventData_ = new EventData[eventLines.Length];
				for (int cnt = 0; cnt < eventLines.Length; cnt++)
				{
					apdat_.eventData_[cnt] = new EventData(cnt, eventLines[cnt]);
				}
				loadCnt_++;
				try
				{
					@is = inflater.GetInputStream("evtmsgs.txt");
					byte[] bs = StreamUtil.Read(@is);
					apdat_.eventMsgs_ = StringUtil.Split(JString.New(bs), "|");
				}
				finally
				{
					if (@is != null)
					{
						@is.Close();
					}
					@is = null;
				}
				loadCnt_++;
				string[] countryLines = StringUtil.LoadStringArray(inflater, "countries.txt");
				apdat_.countries_ = new Country[countryLines.Length];
				for (int cnt = 0; cnt < countryLines.Length; cnt++)
				{
					apdat_.countries_[cnt] = new Country(cnt, countryLines[cnt]);
				}
				loadCnt_++;
				string[] chipLines = StringUtil.LoadStringArray(inflater, "chips.txt");
				apdat_.chipModels_ = new ChipModel[chipLines.Length];
				for (int cnt = 0; cnt < chipLines.Length; cnt++)
				{
					apdat_.chipModels_[cnt] = new ChipModel(cnt, chipLines[cnt]);
				}
				// sortChipModels_ lists chip indices ordered by sort_ with a bubble sort that
				// swaps only on strictly smaller values, so ties keep file order. Example: sort_
				// values 5, 2, 5 give order 1, 0, 2.
				apdat_.sortChipModels_ = new int[apdat_.chipModels_.Length];
				for (int cnt = 0; cnt < apdat_.sortChipModels_.Length; cnt++)
				{
					apdat_.sortChipModels_[cnt] = cnt;
				}
				for (int cnt = 0; cnt < apdat_.sortChipModels_.Length - 1; cnt++)
				{
					for (int cnt2 = apdat_.sortChipModels_.Length - 1; cnt2 > cnt; cnt2--)
					{
						if (apdat_.chipModels_[apdat_.sortChipModels_[cnt2]].sort_ < apdat_.chipModels_[apdat_.sortChipModels_[cnt2 - 1]].sort_)
						{
							int val = apdat_.sortChipModels_[cnt2];
							apdat_.sortChipModels_[cnt2] = apdat_.sortChipModels_[cnt2 - 1];
							apdat_.sortChipModels_[cnt2 - 1] = val;
						}
					}
				}
				loadCnt_++;
				string[] terminalLines = StringUtil.LoadStringArray(inflater, "terminals.txt");
				apdat_.terminals_ = new TerminalData[terminalLines.Length];
				for (int cnt = 0; cnt < terminalLines.Length; cnt++)
				{
					apdat_.terminals_[cnt] = new TerminalData(cnt, terminalLines[cnt]);
				}
				apdat_.terminalChips_ = new MapChip[terminalLines.Length][][];
				apdat_.terminalArrivePoints_ = JTool.MakeArray<int[][]>(new int[] { terminalLines.Length, 2 });
				for (int cnt = 0; cnt < apdat_.terminalChips_.Length; cnt++)
				{
					string[] terminal = StringUtil.LoadStringArray(inflater, "terminal" + cnt + ".txt");
					string[] arrivePoint = StringUtil.Split(terminal[0], ",");
					apdat_.terminalArrivePoints_[cnt][0] = JInteger.ParseInt(arrivePoint[0]);
					apdat_.terminalArrivePoints_[cnt][1] = JInteger.ParseInt(arrivePoint[1]);
					var width = StringUtil.Split(terminal[1], ",").Length;
					var height = terminal.Length - 1;
					var chips = JTool.MakeArray<MapChip[][]>(new int[] { height, width });
					for (int cnt2 = 0; cnt2 < chips.Length; cnt2++)
					{
						string[] chip = StringUtil.Split(terminal[cnt2 + 1], ",");
						for (int cnt3 = 0; cnt3 < chip.Length; cnt3++)
						{
							MapChip map = new MapChip(cnt3, cnt2);
							// Each cell is "model-frame", so "3-1" gives model id 3 and frame 1.
							// MapChip gets column then row.
							string[] val = StringUtil.Split(chip[cnt3], "-");
							map.SetModelId(JInteger.ParseInt(val[0]));
							map.SetFrame(JInteger.ParseInt(val[1]));
							chips[cnt2][cnt3] = map;
						}
					}
					apdat_.terminalChips_[cnt] = chips;
				}
				loadCnt_++;
				string[] enterpriseLines = StringUtil.LoadStringArray(inflater, "enterprise.txt");
				apdat_.enterprise_ = new Enterprise[enterpriseLines.Length];
				for (int cnt = 0; cnt < enterpriseLines.Length; cnt++)
				{
					apdat_.enterprise_[cnt] = new Enterprise(enterpriseLines[cnt]);
				}
				string[] enemyLines = StringUtil.LoadStringArray(inflater, "enemies.txt");
				apdat_.enemies_ = new Enemy[enemyLines.Length];
				for (int cnt = 0; cnt < enemyLines.Length; cnt++)
				{
					apdat_.enemies_[cnt] = new Enemy(cnt, enemyLines[cnt]);
				}
				loadCnt_++;
				// items_ must already exist: item.txt has one line per item of type 2 or 3 in
				// index order, and product.txt one per item of type 0 or 3. Example: types 0, 2, 3
				// send item.txt lines to items 1 and 2 and product.txt lines to items 0 and 2.
				string[] s = StringUtil.LoadStringArray(inflater, "item.txt");
				int ci = 0;
				for (int cnt = 0; cnt < apdat_.items_.Length; cnt++)
				{
					if (apdat_.items_[cnt].type_ == 2 || apdat_.items_[cnt].type_ == 3)
					{
						apdat_.items_[cnt].LoadDemand(s[ci++]);
					}
				}
				s = StringUtil.LoadStringArray(inflater, "product.txt");
				ci = 0;
				for (int cnt = 0; cnt < apdat_.items_.Length; cnt++)
				{
					if (apdat_.items_[cnt].type_ == 0 || apdat_.items_[cnt].type_ == 3)
					{
						apdat_.items_[cnt].LoadProduct(s[ci++]);
					}
				}
				loadCnt_++;
				// demandList_ holds the indices of type 2 and 3 items, in the same order as the
				// item.txt lines, for example 1 and 2 in the example above.
				Vector v = new Vector();
				for (int cnt = 0; cnt < apdat_.items_.Length; cnt++)
				{
					if (apdat_.items_[cnt].type_ == 2 || apdat_.items_[cnt].type_ == 3)
					{
						v.AddElement(new JInteger(cnt));
					}
				}
				apdat_.demandList_ = apdat_.IntegerVectorToIntAry(v);
				loadCnt_++;
				string[] tutorialLines = StringUtil.LoadStringArray(inflater, "tutorial.txt");
				apdat_.tutorials_ = new Tutorial[tutorialLines.Length];
				for (int cnt = 0; cnt < tutorialLines.Length; cnt++)
				{
					apdat_.tutorials_[cnt] = new Tutorial(cnt, tutorialLines[cnt]);
				}
				loadCnt_++;
			}
			finally
			{
				if (inflater != null)
				{
					inflater.Close();
				}
				inflater = null;
			}
			if (apdat_.resBattleSeb_ != null)
			{
				apdat_.resBattleSeb_.Dispose();
			}
			apdat_.resBattleSeb_ = null;
			// Unlike the other resource sets, this one is built with "seb.inf" and empty strings,
			// and it is read from record 12.
			apdat_.resBattleSeb_ = new ResourceManager(string.Empty, "seb.inf", string.Empty, string.Empty, string.Empty, string.Empty, string.Empty);
			apdat_.resBattleSeb_.Load(RecordStore.ReadRecord(1, 12), 3);
			loadCnt_++;

			GameForm frmGame = apdat_.frmGame_;

			try
			{
				// Record 2 is read twice: once as an archive for Port.Init and once as the port
				// resource set; Port.Init must finish before the finally block closes the
				// inflater.
				byte[] datPort = RecordStore.ReadRecord(1, 2);
				inflater = new JarInflater(datPort);
				if (frmGame.resPort_ != null)
				{
					frmGame.resPort_.Dispose();
				}
				frmGame.resPort_ = null;
				frmGame.resPort_ = new ResourceManager(null, null, null, null, null, null, null);
				frmGame.resPort_.Load(RecordStore.ReadRecord(1, 2), 3);
				loadCnt_++;
				apdat_.port_ = new Port();
				apdat_.port_.Init(inflater);
			}
			finally
			{
				if (inflater != null)
				{
					inflater.Close();
				}
				inflater = null;
			}
			loadCnt_++;
			if (frmGame.resWorker_ != null)
			{
				frmGame.resWorker_.Dispose();
			}
			frmGame.resWorker_ = null;
			frmGame.resWorker_ = new ResourceManager(null, null, null, null, null, null, null);
			frmGame.resWorker_.Load(RecordStore.ReadRecord(1, 10), 3);
			loadCnt_++;
			if (frmGame.resKairokun_ != null)
			{
				frmGame.resKairokun_.Dispose();
			}
			frmGame.resKairokun_ = null;
			frmGame.resKairokun_ = new ResourceManager(null, null, null, null, null, null, null);
			frmGame.resKairokun_.Load(RecordStore.ReadRecord(1, 27), 3);
			loadCnt_++;

			if (apdat_.resHuman_ != null)
			{
				apdat_.resHuman_.Dispose();
			}
			apdat_.resHuman_ = null;
			apdat_.resHuman_ = new ResourceManager(null, null, null, null, null, null, null);
			apdat_.resHuman_.Load(RecordStore.ReadRecord(1, 9), 3);
			loadCnt_++;

			if (frmGame.resBus_ != null)
			{
				frmGame.resBus_.Dispose();
			}
			frmGame.resBus_ = null;
			frmGame.resBus_ = new ResourceManager(null, null, null, null, null, null, null);
			frmGame.resBus_.Load(RecordStore.ReadRecord(1, 11), 3);
			loadCnt_++;
			if (frmGame.resTrack_ != null)
			{
				frmGame.resTrack_.Dispose();
			}
			frmGame.resTrack_ = null;
			frmGame.resTrack_ = new ResourceManager(null, null, null, null, null, null, null);
			frmGame.resTrack_.Load(RecordStore.ReadRecord(1, 26), 3);
			loadCnt_++;
			if (frmGame.resChip_ != null)
			{
				frmGame.resChip_.Dispose();
			}
			frmGame.resChip_ = null;
			frmGame.resChip_ = new ResourceManager(null, null, null, null, null, null, null);
			frmGame.resChip_.Load(RecordStore.ReadRecord(1, 3), 3);
			loadCnt_++;
			if (frmGame.resOptChip_ != null)
			{
				frmGame.resOptChip_.Dispose();
			}
			frmGame.resOptChip_ = null;
			frmGame.resOptChip_ = new ResourceManager(null, null, null, null, null, null, null);
			frmGame.resOptChip_.Load(RecordStore.ReadRecord(1, 28), 3);
			loadCnt_++;
			// The ship array is replaced as a whole: any old entries are disposed first, then nine
			// new sets load from records 15 to 23.
			if (frmGame.resShips_ != null)
			{
				for (int cnt = frmGame.resShips_.Length - 1; cnt >= 0; cnt--)
				{
					if (frmGame.resShips_[cnt] != null)
					{
						frmGame.resShips_[cnt].Dispose();
					}
				}
			}
			frmGame.resShips_ = new ResourceManager[9];
			for (int cnt = 0; cnt < frmGame.resShips_.Length; cnt++)
			{
				frmGame.resShips_[cnt] = new ResourceManager(null, null, null, null, null, null, null);
				frmGame.resShips_[cnt].Load(RecordStore.ReadRecord(1, 15 + cnt), 3);
			}
			loadCnt_++;
			if (apdat_.resSound_ != null)
			{
				apdat_.resSound_.Dispose();
			}
			apdat_.resSound_ = null;
			apdat_.resSound_ = new ResourceManager(null, null, null, null, null, null, null);
			// Sounds load from an entry in AppData.RSFILENAMESS instead of record store 1.
			apdat_.resSound_.Load(AppData.RSFILENAMESS[1][14], 3);
			// Sound settings are applied on the UI thread through RunOnUiThread, passing true as
			// its second argument.
			IApplication.GetCurrentApp().RunOnUiThread(new System.Threading.ThreadStart(() => {
				int[] bgmSounds = { 0, 1, 2, 3, 4 };
				int[] seSounds = { 5, 6, 7, 8, 9 };
				for (int cnt = 0; cnt < bgmSounds.Length; cnt++)
				{
					apdat_.resSound_.sound[bgmSounds[cnt]].SetLoop(-1);
					apdat_.resSound_.sound[bgmSounds[cnt]].SetSoundType(0);
				}
				// Sound 0 gets loop value 0 after the loop above gave it -1, so it differs from
				// sounds 1 to 4.
				apdat_.resSound_.sound[0].SetLoop(0);
				for (int cnt = 0; cnt < seSounds.Length; cnt++)
				{
					apdat_.resSound_.sound[seSounds[cnt]].SetSoundType(1);
				}
			}), true);
			loadCnt_++;

			JThread.Sleep(100);
		}

		/// <summary>
		/// Fetches a score list and stores it in system save slots 7 to 10, then saves.
		/// </summary>
		public void UpdateScoreFromNetwork()
		{
			byte[] bs = apdat_.CgiGetScore("0");
			// Uses line index 1 of the response, split on commas.
			string[] ss = StringUtil.Split(StringUtil.Split(JString.New(bs), "\n")[1], ",");
			// Every entry writes the same slots, so only the last entry's value remains; an empty
			// last entry sets all four slots to 0.
			for (int cnt = 0; cnt < ss.Length; cnt++)
			{
				if (StringEx.Length(ss[cnt]) == 0)
				{
					apdat_.sysSave_.ints[7] = apdat_.sysSave_.ints[8] = 0;
					apdat_.sysSave_.ints[9] = apdat_.sysSave_.ints[10] = 0;
				}
				else
				{
					// The 64-bit value is split: the high 32 bits go to slots 7 and 9 and the low
					// 32 bits to slots 8 and 10. For example 4294967298 gives high 1 and low 2.
					long ld = JLong.ParseLong(ss[cnt]);
					apdat_.sysSave_.ints[7] = apdat_.sysSave_.ints[9] = (int)(ld >> 32);
					apdat_.sysSave_.ints[8] = apdat_.sysSave_.ints[10] = (int)ld;
					apdat_.sysSave_.strs[0] = LT("[以前的分数]");
				}
			}
			apdat_.SaveSystem();
		}

		public override int GetHashCode()
		{
			return base.GetHashCode();
		}
	}
}
