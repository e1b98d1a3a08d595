/*
 * Holds a human figure's resource id and shop object.
 */
namespace game
{
	public class Human
	{
		public object shop_;
		public int resourceId_;
	}
}
