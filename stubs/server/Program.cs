// Stand-in for the game's server: a small program on the loopback address.
namespace server
{
	public static class Program
	{
		public static void Main(string[] args)
		{
		}
	}
}
