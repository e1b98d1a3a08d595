// Stand-in for the framework's application: work queued for the frame thread and server calls for coroutines.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Text;
using System.Threading;
using bririlin.unity.io;

namespace bririlin.unity.ui
{
	public class IApplication
	{
		private static IApplication current_;
		private static string retOfSrvProc_ = string.Empty;
		private readonly Queue<ThreadStart> queue_ = new Queue<ThreadStart>();

		public IApplication()
		{
			current_ = this;
		}
		public static IApplication GetCurrentApp()
		{
			return current_;
		}
		// Queued from any thread; Frame() runs it on the frame thread.
		public void RunOnUiThread(ThreadStart work, bool unused)
		{
			lock (queue_)
			{
				queue_.Enqueue(work);
			}
		}
		public void Frame()
		{
			while (true)
			{
				ThreadStart work;
				lock (queue_)
				{
					if (queue_.Count == 0)
					{
						return;
					}
					work = queue_.Dequeue();
				}
				work();
			}
		}
		// POSTs p0..pN to url; the trimmed reply, or string.Empty on any failure, goes to GetRetOfSrvProc().
		public IEnumerator DoProcOnSrv(string url, string[] prm)
		{
			try
			{
				retOfSrvProc_ = Encoding.UTF8.GetString(Http.Post(url, prm)).Trim();
			}
			catch (Exception)
			{
				retOfSrvProc_ = string.Empty;
			}
			yield break;
		}
		public static string GetRetOfSrvProc()
		{
			return retOfSrvProc_;
		}
	}
}
