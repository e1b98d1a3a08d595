namespace cfg
{
	public static class MyConfig
	{
		// The game's id on the ranking server.
		public static int PID = 1;
	}
}
