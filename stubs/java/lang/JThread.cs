// Stand-in for the java layer's Thread: a background System.Threading thread.
using System;
using System.Threading;

namespace java.lang
{
	public class JThread
	{
		private readonly Thread thread_;

		public JThread(JRunnable runnable) : this(runnable.Run)
		{
		}
		public JThread(Action action)
		{
			thread_ = new Thread(() => action()) { IsBackground = true };
		}
		public void Start()
		{
			thread_.Start();
		}
		public static void Sleep(long millis)
		{
			Thread.Sleep((int)millis);
		}
	}
}
