// The host: the engine's part, which creates Main, calls Start() once and Update() per frame.
namespace host
{
	public static class Program
	{
		public static void Main(string[] args)
		{
		}
	}
}
