/*
 * The port screen of a running game. Each Update first advances the calendar by one day every 30
 * frames until GAME_DAYS, then passes the keys to one of three modes: the port view with a cell
 * cursor, the world map, or placing and removing chips. The menus are SubForms pushed on top of
 * it. BuildMode and DestructMode switch into a build mode, and EndBuild always returns to the port
 * view and rebuilds the labels and cursor text. The day and the money live in apdat_.save_
 * (ints[0], lngs[0]). SetLabels must follow every mode change, because AppData.IsPushSoftLabel
 * matches keys against this form's current labels.
 */
using bririlin.unity.ui;
using game;
using main;

namespace form
{
	public class GameForm : MyFormBase
	{
		/// <summary>
		/// The port view rectangle in screen pixels. DrawPort fits the map's width into it and
		/// centres the map vertically, and the popup messages are drawn against it.
		/// </summary>
		public const int VIEW_X = 0;
		public const int VIEW_Y = 20;
		public const int VIEW_W = 240;
		public const int VIEW_H = 260;
		/// <summary>
		/// With 30 frames per day and 360 days per year, GAME_DAYS is 1080, so a full game runs
		/// 32,400 Update calls before the score screen.
		/// </summary>
		public const int FRAMES_PER_DAY = 30;
		public const int DAYS_PER_YEAR = 360;
		public const int GAME_DAYS = DAYS_PER_YEAR * 3;
		/// <summary>
		/// The number of frames the build highlight stays on the cursor cell after a chip or
		/// terminal has been placed.
		/// </summary>
		private const int BUILD_EFFECT = 10;
		private const int MODE_PORT = 0;
		private const int MODE_BUILD = 1;
		private const int MODE_DESTRUCT = 2;

		public ResourceManager resPort_;
		public ResourceManager resWorker_;
		public ResourceManager resKairokun_;
		public ResourceManager resBus_;
		public ResourceManager resTrack_;
		public ResourceManager resChip_;
		public ResourceManager resOptChip_;
		public ResourceManager[] resShips_;
		/// <summary>
		/// Set to BUILD_EFFECT on a successful placement and counted down once per Update; DrawPort
		/// shows the highlight while it is above 0.
		/// </summary>
		public int buildEffectWait_;

		private int mode_;
		/// <summary>
		/// Only has meaning in MODE_PORT. BuildMode and DestructMode clear it, so the port is drawn
		/// while building.
		/// </summary>
		private bool mapMode_;
		/// <summary>
		/// The block to place: the terminal's chip layout from the tables (the same array, not a
		/// copy), or a 1×1 block holding one chip.
		/// </summary>
		private MapChip[][] buildBlock_;
		private int buildPrice_;
		private int cursorX_, cursorY_;
		private int dayFrame_;
		private bool ended_;
		/// <summary>
		/// Cached text for the cell under the cursor. UpdateMapChipInfo refreshes it whenever the
		/// cursor moves or a build ends.
		/// </summary>
		private string cursorInfo_ = string.Empty;

		public GameForm() : base(1)
		{
		}
		public override bool Init()
		{
			base.Init();
			SetLabels();
			UpdateMapChipInfo();
			return true;
		}
		public override bool Resume()
		{
			base.Resume();
			SetLabels();
			UpdateMapChipInfo();
			return true;
		}
		private void SetLabels()
		{
			// In port view the right label reads softLabels_[3] on the map and softLabels_[2] off
			// it. The build modes show [3] on the left, and UpdateBuild cancels on that label.
			int right = mapMode_ ? 3 : 2;
			if (mode_ != MODE_PORT)
			{
				SetSoftLabel(AppData.softLabels_[3], AppData.softLabels_[0], null, null);
				return;
			}
			SetSoftLabel(AppData.softLabels_[1], AppData.softLabels_[right], null, null);
		}
		public bool BuildMode(int index, bool isTerminal)
		{
			if (isTerminal)
			{
				// The price comes from the terminal's table row, while the block is that
				// terminal's chip layout.
				buildBlock_ = apdat_.terminalChips_[index];
				buildPrice_ = apdat_.terminals_[index].price_;
			}
			else
			{
				// A single chip is given position (0,0), so it can be placed at the cursor as a
				// 1×1 block.
				MapChip chip = new MapChip(0, 0);
				chip.SetModelId(index);
				buildBlock_ = new MapChip[][] { new MapChip[] { chip } };
				buildPrice_ = apdat_.chipModels_[index].price_;
			}
			mode_ = MODE_BUILD;
			mapMode_ = false;
			return true;
		}
		public bool DestructMode()
		{
			mode_ = MODE_DESTRUCT;
			mapMode_ = false;
			return true;
		}
		// The text of the cell under the cursor: its chip and the ship lying there.
		public void UpdateMapChipInfo()
		{
			// IsEmpty counts model 0 as empty as well as -1, so the ground chip shows the
			// empty-land text.
			MapChip chip = apdat_.port_.GetChip(cursorX_, cursorY_);
			ChipModel model = chip.IsEmpty() ? null : chip.GetModel();
			cursorInfo_ = model == null ? LT("空地") : model.name_;
			Ship ship = GetShipAt(cursorX_, cursorY_);
			if (ship != null)
			{
				cursorInfo_ += " " + ship.name_;
			}
		}
		// The idle ships of the player's slots lie at the terminal blocks, in order.
		private Ship GetShipAt(int x, int y)
		{
			// t[3] picks the idle ship by its order among the idle player ships. With slots [A
			// idle, null, B idle] and t[3] == 1, A gets n 0 and no match, then B matches at n 1.
			// Because of the short-circuit, n only counts idle, non-null ships.
			int[] t = apdat_.port_.GetTerminalAt(x, y);
			if (t == null)
			{
				return null;
			}
			int n = 0;
			foreach (Ship ship in apdat_.countries_[0].shipSlot_)
			{
				if (ship != null && ship.state_ == 0 && n++ == t[3])
				{
					return ship;
				}
			}
			return null;
		}
		public override bool Update()
		{
			apdat_.UpdatePopupMessage();
			if (buildEffectWait_ > 0)
			{
				buildEffectWait_--;
			}
			// Because of the short-circuit, the frame counter stops once the last day is reached,
			// so the date stays at GAME_DAYS.
			if (apdat_.save_.ints[0] < GAME_DAYS && ++dayFrame_ >= FRAMES_PER_DAY)
			{
				dayFrame_ = 0;
				apdat_.save_.ints[0]++;
			}
			// ended_ latches the end. The first frame at GAME_DAYS pushes the score screen, and
			// the next Update of this form goes to the title. It resets whenever the day is below
			// GAME_DAYS, for example after loading an earlier save.
			if (apdat_.save_.ints[0] < GAME_DAYS)
			{
				ended_ = false;
			}
			else if (!ended_)
			{
				ended_ = true;
				return Push(new SubForm(SubForm.TYPE_CLEARPOINT));
			}
			else
			{
				// Back on top after the score screen and its ending event: the game is over.
				return formMan_.ChangeCurrentForm(apdat_.frmTitle_, false);
			}
			// The build modes come first, so the menu and map keys are ignored while placing or
			// removing.
			if (mode_ != MODE_PORT)
			{
				return UpdateBuild();
			}
			// Label 1 only matches while SetLabels has put it on a soft key, which happens only in
			// port mode.
			if (apdat_.IsPushSoftLabel(1))
			{
				return Push(new SubForm(SubForm.TYPE_MAIN_MENU, 0, 0));
			}
			if (mapMode_)
			{
				return UpdateMap();
			}
			if (apdat_.IsPushSoftLabel(2))
			{
				mapMode_ = true;
				SetLabels();
				return true;
			}
			// The cursor moves before B is checked, so B acts on the cell just reached in the same
			// frame.
			MoveCursor();
			if (canvas_.CheckKeyPulse(Canvas.KEY_B))
			{
				Ship ship = GetShipAt(cursorX_, cursorY_);
				MapChip chip = apdat_.port_.GetChip(cursorX_, cursorY_);
				ChipModel model = chip.IsEmpty() ? null : chip.GetModel();
				// A ship at the cell wins over a store chip at the same cell.
				if (ship != null)
				{
					SubForm form = new SubForm(SubForm.TYPE_SHIP_MENU, 0, 0);
					form.ship_ = ship;
					return Push(form);
				}
				if (model != null && (model.IsCommodityStore() || model.IsGarbageBox() || model.IsMaterialStore()))
				{
					SubForm form = new SubForm(SubForm.TYPE_BUILD_INFO, 0, 0);
					form.build_ = chip;
					return Push(form);
				}
			}
			return true;
		}
		private bool UpdateMap()
		{
			// The map runs its frame before the keys are checked, so the selection read below is
			// current.
			apdat_.FrameMapMode(true);
			if (apdat_.IsPushSoftLabel(3))
			{
				mapMode_ = false;
				SetLabels();
				return true;
			}
			int[] sel = apdat_.GetSelectMapObject();
			if (sel != null && canvas_.CheckKeyPulse(Canvas.KEY_B))
			{
				SubForm form = new SubForm(SubForm.TYPE_MAP_MENU, 0, 0);
				// sel[0] == 0 marks a country, with sel[1] as its index. For other kinds the map
				// menu is pushed without a country.
				if (sel[0] == 0)
				{
					form.country_ = apdat_.countries_[sel[1]];
				}
				return Push(form);
			}
			return true;
		}
		private bool UpdateBuild()
		{
			if (apdat_.IsPushSoftLabel(3))
			{
				EndBuild();
				return true;
			}
			MoveCursor();
			if (!canvas_.CheckKeyPulse(Canvas.KEY_B))
			{
				return true;
			}
			Port port = apdat_.port_;
			// Removing needs a non-empty cell. Pressing B on empty or ground cells keeps destruct
			// mode on.
			if (mode_ == MODE_DESTRUCT)
			{
				if (!port.GetChip(cursorX_, cursorY_).IsEmpty())
				{
					port.Remove(cursorX_, cursorY_);
					EndBuild();
				}
				return true;
			}
			// When the block cannot be placed, build mode stays on, so the player can move and try
			// again.
			if (!port.CanPlace(buildBlock_, cursorX_, cursorY_))
			{
				apdat_.AddPopupMessage(0, LT("这里不能建设"));
				return true;
			}
			// When money is short, build mode ends before the dialog is pushed, so closing the
			// dialog returns to the plain port view.
			if (buildPrice_ > apdat_.save_.lngs[0])
			{
				EndBuild();
				return Push(SubForm.MakeDialog(LT("资金不够")));
			}
			// The price is paid before the block is placed. EndBuild then clears buildBlock_ and
			// refreshes the cursor text to show the new chip.
			apdat_.save_.lngs[0] -= buildPrice_;
			port.Place(buildBlock_, cursorX_, cursorY_);
			buildEffectWait_ = BUILD_EFFECT;
			EndBuild();
			return true;
		}
		private void EndBuild()
		{
			mode_ = MODE_PORT;
			buildBlock_ = null;
			SetLabels();
			UpdateMapChipInfo();
		}
		private void MoveCursor()
		{
			// Pressing opposite keys together cancels out. Diagonal moves happen when two keys
			// repeat in the same frame.
			int x = cursorX_;
			int y = cursorY_;
			if (canvas_.CheckKeyRepeat(Canvas.KEY_LEFT)) { x--; }
			if (canvas_.CheckKeyRepeat(Canvas.KEY_RIGHT)) { x++; }
			if (canvas_.CheckKeyRepeat(Canvas.KEY_UP)) { y--; }
			if (canvas_.CheckKeyRepeat(Canvas.KEY_DOWN)) { y++; }
			// The cursor is clamped to the port grid. With width 12, x stays within 0..11.
			x = AppData.Clamp(x, 0, apdat_.port_.GetWidth() - 1);
			y = AppData.Clamp(y, 0, apdat_.port_.GetHeight() - 1);
			// The cell text is rebuilt only on a real move, not every frame.
			if (x != cursorX_ || y != cursorY_)
			{
				cursorX_ = x;
				cursorY_ = y;
				UpdateMapChipInfo();
			}
		}
		public override void Draw(Graphics g)
		{
			// The date uses 30-day months. Day 400 gives year 400/360+1 = 2, month (400%360)/30+1
			// = 2 and day 400%30+1 = 11, passed as tab-separated arguments to LT.
			int day = apdat_.save_.ints[0];
			g.DrawString(AppData.CommaSeparate(apdat_.save_.lngs[0]) + " G", 4, 2);
			g.DrawString(LT("第<0>年<1>月<2>日", (day / DAYS_PER_YEAR + 1) + "\t" + (day % DAYS_PER_YEAR / 30 + 1) + "\t" + (day % 30 + 1)), 130, 2);
			if (mapMode_)
			{
				apdat_.DrawMapMode(g);
			}
			else
			{
				DrawPort(g);
			}
			// Popups are placed against the bottom of the view (VIEW_Y + VIEW_H = 280) and the
			// view rectangle.
			apdat_.DrawPopupMessage(g, VIEW_Y + VIEW_H, VIEW_X, VIEW_Y, VIEW_W, VIEW_H);
			g.ClearClip();
		}
		private void DrawPort(Graphics g)
		{
			Port port = apdat_.port_;
			// Cells are square, sized to fill the view's width. A 12×10 port gives size 20 and top
			// = 20 + (260 − 200)/2 = 50.
			int size = VIEW_W / port.GetWidth();
			int top = VIEW_Y + (VIEW_H - size * port.GetHeight()) / 2;
			resPort_.seb[0].Draw(g, VIEW_X, VIEW_Y, resPort_.img, 0);
			for (int y = 0; y < port.GetHeight(); y++)
			{
				for (int x = 0; x < port.GetWidth(); x++)
				{
					MapChip chip = port.chips_[y][x];
					if (!chip.IsEmpty())
					{
						// The chip's frame is wrapped by the sprite's frame count, so any stored
						// frame value stays in range.
						resChip_.seb[0].DrawFrame(g, VIEW_X + x * size, top + y * size, resChip_.img, chip.frame_ % resChip_.seb[0].GetMaxFrame());
					}
				}
			}
			// The cursor (sprite 1) and the build highlight (sprite 2) are drawn at the cursor
			// cell with the same cell mapping as the chips.
			resPort_.seb[1].Draw(g, VIEW_X + cursorX_ * size, top + cursorY_ * size, resPort_.img, 0);
			if (buildEffectWait_ > 0)
			{
				resPort_.seb[2].Draw(g, VIEW_X + cursorX_ * size, top + cursorY_ * size, resPort_.img, 0);
			}
			string info = cursorInfo_;
			// In the build modes the text starts with the mode's name, so the player sees which
			// action B will take.
			if (mode_ == MODE_BUILD)
			{
				info = LT("建设模式") + " " + info;
			}
			else if (mode_ == MODE_DESTRUCT)
			{
				info = LT("拆除模式") + " " + info;
			}
			g.DrawString(info, 4, VIEW_Y + VIEW_H + 2);
		}
	}
}
