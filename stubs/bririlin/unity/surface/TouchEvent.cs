// Stand-in for the framework's touch event (type 1 = tap).
namespace bririlin.unity.surface
{
	public class TouchEvent
	{
		public TouchComponent component;
		public int type;
	}
}
