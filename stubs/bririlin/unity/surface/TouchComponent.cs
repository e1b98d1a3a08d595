// Stand-in for the framework's touch target: the id and value a touch rectangle was registered with.
namespace bririlin.unity.surface
{
	public class TouchComponent
	{
		public int id;
		public int value;
	}
}
