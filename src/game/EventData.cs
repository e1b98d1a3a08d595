using bririlin.unity.util;
using java.lang;

namespace game
{
	// events.txt, one row per event id: kind (0 talk, 1 event pages, 2 news), index in its table.
	public class EventData
	{
		public int kind_, index_;

		public EventData(int id, string row)
		{
			string[] f = StringUtil.Split(row, "\t");
			kind_ = JInteger.ParseInt(f[0]);
			index_ = JInteger.ParseInt(f[1]);
		}
	}
}
