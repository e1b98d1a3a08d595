using bririlin.unity.ui;

namespace system.form
{
	public static class ConnectForm
	{
		// The notice shown while a request to a server runs.
		public static void DrawConnect(Graphics g)
		{
			g.SetColor(Graphics.GetColorOfRGB(255, 255, 255));
			g.DrawString("连接中…", 90, 150);
		}
	}
}
