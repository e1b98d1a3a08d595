// Stand-in for the framework's text layout: <po=c> centres, <br> or '\n' breaks, lines wrap at the
// width (12 px per full-width character, 6 per ASCII one), and Draw hands each visible line to DrawString.
using System;
using System.Collections.Generic;

namespace bririlin.unity.ui
{
	public class TextLayout
	{
		private const int FONT_SIZE = 12;
		private int width_;
		private int lineSpace_;
		// Thousandths of a character revealed per Frame(); 0 shows the text at once.
		private int speed_;
		private string text_ = string.Empty;
		private bool centre_;
		private readonly List<string> lines_ = new List<string>();
		private int total_;
		private int shown_;
		private int progress_;

		public TextLayout()
		{
		}
		public TextLayout(bool p0, bool p1)
		{
		}
		public void SetSize(float width, float height)
		{
			width_ = (int)width;
			Layout();
		}
		public void SetColor(int color)
		{
		}
		public void SetLineSpace(int space)
		{
			lineSpace_ = space;
		}
		public void SetText(string text)
		{
			text_ = text ?? string.Empty;
			Layout();
			shown_ = speed_ > 0 ? 0 : total_;
			progress_ = 0;
		}
		public void Flush()
		{
			shown_ = total_;
		}
		public void SetSpeed(int speed)
		{
			speed_ = speed;
		}
		public void SetTextCheckSize(int size)
		{
		}
		public int GetHeight()
		{
			return Math.Max(0, lines_.Count * GetLineStep() - lineSpace_);
		}
		public int GetLineStep()
		{
			return FONT_SIZE + lineSpace_;
		}
		public void Frame()
		{
			if (shown_ < total_)
			{
				progress_ += speed_;
				shown_ = Math.Min(total_, shown_ + progress_ / 1000);
				progress_ %= 1000;
			}
		}
		public bool IsEnd()
		{
			return shown_ >= total_;
		}
		public void Dispose()
		{
		}
		public void Draw(Graphics g, int x, int y)
		{
			int left = shown_;
			for (int i = 0; i < lines_.Count && left > 0; i++)
			{
				string line = lines_[i];
				if (line.Length == 0)
				{
					continue;
				}
				int dx = centre_ ? (width_ - new Font().StringWidth(line)) / 2 : 0;
				g.DrawString(line.Substring(0, Math.Min(left, line.Length)), x + dx, y + i * GetLineStep());
				left -= line.Length;
			}
		}

		private void Layout()
		{
			string text = text_.Replace("\r\n", "\n").Replace("<br>", "\n");
			centre_ = text.Contains("<po=c>");
			text = text.Replace("<po=c>", string.Empty);
			lines_.Clear();
			total_ = 0;
			foreach (string para in text.Split('\n'))
			{
				string line = string.Empty;
				int lineWidth = 0;
				foreach (char c in para)
				{
					if (width_ > 0 && line.Length > 0 && lineWidth + Font.CharWidth(c) > width_)
					{
						lines_.Add(line);
						line = string.Empty;
						lineWidth = 0;
					}
					line += c;
					lineWidth += Font.CharWidth(c);
				}
				lines_.Add(line);
			}
			foreach (string line in lines_)
			{
				total_ += line.Length;
			}
			shown_ = Math.Min(shown_, total_);
		}
	}
}
