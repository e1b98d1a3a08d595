/*
 * One cell of the port grid: position, chip model (-1 none), animation frame, a per-item stock
 * array and work and balloon timers.
 */
using main;

namespace game
{
	public class MapChip
	{
		public int x_, y_, modelId_, frame_;
		public int[] stocks_;
		public int workTime_;
		public int fukidashiNo_;
		public int fukidashiTime_;

		public MapChip(int x, int y)
		{
			x_ = x;
			y_ = y;
			modelId_ = -1;
		}
		public void SetModelId(int id)
		{
			modelId_ = id;
		}
		public void SetFrame(int frame)
		{
			frame_ = frame;
		}
		// Chip 0 is the ground row of chips.txt, so it counts as empty like -1.
		public bool IsEmpty()
		{
			return modelId_ <= 0;
		}
		public ChipModel GetModel()
		{
			return modelId_ < 0 ? null : AppData.GetInstance().chipModels_[modelId_];
		}
		public int[] GetStocks()
		{
			// Created on first use, one entry per item in items_.
			if (stocks_ == null)
			{
				stocks_ = new int[AppData.GetInstance().items_.Length];
			}
			return stocks_;
		}
		public void SetWorkTime(int time)
		{
			workTime_ = time;
		}
	}
}
