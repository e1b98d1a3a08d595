// Stand-in for the framework's build settings; the game server's address comes from GAME_SERVER.
using System;

namespace bririlin.common.cfg
{
	public static class Config
	{
		public static bool DEBUG = false;
		public static bool PRINT = false;
		public static bool REGIST_ENABLE = true;
		public static string NUMB_SERVER = ServerUrl();
		// Only printed as part of browser addresses, never fetched.
		public static string BRIRILIN_ACOUNT_SERVER = "https://account.example/";
		public static int PID = 1;

		private static string ServerUrl()
		{
			string url = Environment.GetEnvironmentVariable("GAME_SERVER");
			if (string.IsNullOrEmpty(url))
			{
				return "http://127.0.0.1:8086/";
			}
			return url.EndsWith("/", StringComparison.Ordinal) ? url : url + "/";
		}
	}
}
