// Stand-in for the account sign-in: signed in only when the setting GAME_USER holds a user id.
namespace system.form
{
	public static class LoginForm
	{
		public static bool IsLogined()
		{
			return !string.IsNullOrEmpty(GetUsrObjId());
		}

		public static string GetUsrObjId()
		{
			return System.Environment.GetEnvironmentVariable("GAME_USER");
		}
	}
}
