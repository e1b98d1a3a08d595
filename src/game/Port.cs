/*
 * Holds the port as a grid of MapChip rows read from port.txt and finds, places and removes
 * terminal blocks on it. A terminal block is one of the MapChip grids in AppData's terminalChips_.
 * Blocks are never stored: GetTerminals rebuilds the list by scanning the chips on each call, and
 * GetTerminalAt and Remove go through that scan. Place writes into chips_ without checking bounds
 * or occupancy, so CanPlace must be asked first.
 */
using bririlin.unity.util;
using java.lang;
using java.util;
using main;

namespace game
{
	public class Port
	{
		public MapChip[][] chips_;
		public Vector workers_ = new Vector();

		// port.txt: rows of "model-frame" cells as in the terminal files, "0-0" is ground;
		// lines starting with '#' are comments.
		public void Init(JarInflater inflater)
		{
			Vector rows = new Vector();
			foreach (string line in StringUtil.LoadStringArray(inflater, "port.txt"))
			{
				if (line.Length > 0 && line[0] != '#')
				{
					rows.AddElement(StringUtil.Split(line, ","));
				}
			}
			chips_ = new MapChip[rows.Size()][];
			for (int y = 0; y < chips_.Length; y++)
			{
				string[] cells = (string[])rows.ElementAt(y);
				chips_[y] = new MapChip[cells.Length];
				for (int x = 0; x < cells.Length; x++)
				{
					string[] val = StringUtil.Split(cells[x], "-");
					MapChip chip = new MapChip(x, y);
					int id = JInteger.ParseInt(val[0]);
					// An id of 0 or less becomes -1, so a "0-0" cell ends up like a cell reset by
					// Clear.
					chip.SetModelId(id <= 0 ? -1 : id);
					chip.SetFrame(JInteger.ParseInt(val[1]));
					chips_[y][x] = chip;
				}
			}
		}
		public int GetWidth()
		{
			// Needs at least one row, and uses the first row's length even though rows may differ
			// in length.
			return chips_[0].Length;
		}
		public int GetHeight()
		{
			return chips_.Length;
		}
		public MapChip GetChip(int x, int y)
		{
			if (y < 0 || y >= chips_.Length || x < 0 || x >= chips_[y].Length)
			{
				return null;
			}
			return chips_[y][x];
		}
		public bool IsExistChip(int id)
		{
			return GetChips(id).Size() > 0;
		}
		public Vector GetLaboratories()
		{
			return GetChips(29);
		}
		private Vector GetChips(int id)
		{
			Vector v = new Vector();
			foreach (MapChip[] row in chips_)
			{
				foreach (MapChip chip in row)
				{
					if (chip.modelId_ == id)
					{
						v.AddElement(chip);
					}
				}
			}
			return v;
		}
		// A block's ground cells are not part of it: they neither need room nor get placed.
		public bool CanPlace(MapChip[][] block, int x, int y)
		{
			for (int by = 0; by < block.Length; by++)
			{
				for (int bx = 0; bx < block[by].Length; bx++)
				{
					MapChip chip = GetChip(x + bx, y + by);
					// A non-empty block cell needs a map chip that exists and is empty, so a
					// 2-wide block at the last column fails because GetChip returns null.
					if (!block[by][bx].IsEmpty() && (chip == null || !chip.IsEmpty()))
					{
						return false;
					}
				}
			}
			return true;
		}
		public void Place(MapChip[][] block, int x, int y)
		{
			for (int by = 0; by < block.Length; by++)
			{
				for (int bx = 0; bx < block[by].Length; bx++)
				{
					if (!block[by][bx].IsEmpty())
					{
						MapChip chip = chips_[y + by][x + bx];
						// Clear also resets stocks_ and workTime_, so nothing carries over to the
						// new model.
						Clear(chip);
						chip.SetModelId(block[by][bx].modelId_);
						chip.SetFrame(block[by][bx].frame_);
					}
				}
			}
		}
		// Removes the chip at (x, y), or the whole terminal block it belongs to.
		public void Remove(int x, int y)
		{
			// This rescans the whole map through GetTerminals.
			int[] t = GetTerminalAt(x, y);
			if (t == null)
			{
				Clear(chips_[y][x]);
				return;
			}
			MapChip[][] block = AppData.GetInstance().terminalChips_[t[0]];
			for (int by = 0; by < block.Length; by++)
			{
				for (int bx = 0; bx < block[by].Length; bx++)
				{
					if (!block[by][bx].IsEmpty())
					{
						// t[1] and t[2] are the block's top-left cell. Ground cells inside the
						// block's rectangle are left as they are.
						Clear(chips_[t[2] + by][t[1] + bx]);
					}
				}
			}
		}
		private void Clear(MapChip chip)
		{
			chip.SetModelId(-1);
			chip.SetFrame(0);
			chip.stocks_ = null;
			chip.workTime_ = 0;
		}
		// The terminal blocks found on the map, {terminal, x, y} each, in row order. They are
		// found from the chips so that a loaded game needs no list of its own.
		public Vector GetTerminals()
		{
			MapChip[][][] blocks = AppData.GetInstance().terminalChips_;
			bool[][] used = new bool[chips_.Length][];
			for (int y = 0; y < chips_.Length; y++)
			{
				used[y] = new bool[chips_[y].Length];
			}
			Vector v = new Vector();
			for (int y = 0; y < chips_.Length; y++)
			{
				for (int x = 0; x < chips_[y].Length; x++)
				{
					// Terminals are tried in index order at each cell and the first match wins.
					// Its cells are then marked used so that a later anchor cannot claim them
					// again. A block is anchored at its top-left corner even when that corner is
					// ground.
					for (int t = 0; t < blocks.Length; t++)
					{
						if (Matches(blocks[t], x, y, used))
						{
							v.AddElement(new int[] { t, x, y });
							Mark(blocks[t], x, y, used);
							break;
						}
					}
				}
			}
			return v;
		}
		private bool Matches(MapChip[][] block, int x, int y, bool[][] used)
		{
			bool any = false;
			for (int by = 0; by < block.Length; by++)
			{
				for (int bx = 0; bx < block[by].Length; bx++)
				{
					if (block[by][bx].IsEmpty())
					{
						continue;
					}
					MapChip chip = GetChip(x + bx, y + by);
					// The null test must come first, because indexing used outside the map would
					// throw.
					if (chip == null || used[y + by][x + bx] || chip.modelId_ != block[by][bx].modelId_)
					{
						return false;
					}
					any = true;
				}
			}
			// A block that has only ground cells never matches.
			return any;
		}
		private void Mark(MapChip[][] block, int x, int y, bool[][] used)
		{
			for (int by = 0; by < block.Length; by++)
			{
				for (int bx = 0; bx < block[by].Length; bx++)
				{
					if (!block[by][bx].IsEmpty())
					{
						used[y + by][x + bx] = true;
					}
				}
			}
		}
		// The terminal block covering (x, y) as {terminal, x, y, order in GetTerminals}, or null.
		public int[] GetTerminalAt(int x, int y)
		{
			Vector v = GetTerminals();
			for (int i = 0; i < v.Size(); i++)
			{
				int[] t = (int[])v.ElementAt(i);
				MapChip[][] block = AppData.GetInstance().terminalChips_[t[0]];
				int bx = x - t[1];
				int by = y - t[2];
				// Ground cells inside the block's rectangle do not count as covered, so a point on
				// them is looked up in later blocks.
				if (by >= 0 && by < block.Length && bx >= 0 && bx < block[by].Length && !block[by][bx].IsEmpty())
				{
					return new int[] { t[0], t[1], t[2], i };
				}
			}
			return null;
		}
	}
}
