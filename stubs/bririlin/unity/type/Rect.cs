// Stand-in for the framework's rectangle type (only named, never used).
namespace bririlin.unity.type
{
	public class Rect
	{
	}
}
