// Stand-in for the engine's behaviour base: coroutines, stepped once a frame by RunCoroutines.
using System.Collections;
using System.Collections.Generic;

namespace UnityEngine
{
	public class MonoBehaviour
	{
		private class Routine
		{
			public IEnumerator body_;
			public bool done_;
		}

		private readonly List<Routine> routines_ = new List<Routine>();

		// The first step runs at once. Yielding the returned object makes a coroutine wait for this one;
		// yielding anything else (null) waits a frame.
		public object StartCoroutine(IEnumerator body)
		{
			Routine r = new Routine { body_ = body };
			routines_.Add(r);
			Step(r);
			return r;
		}
		public void RunCoroutines()
		{
			foreach (Routine r in routines_.ToArray())
			{
				Routine wait = r.body_.Current as Routine;
				if (!r.done_ && (wait == null || wait.done_))
				{
					Step(r);
				}
			}
			routines_.RemoveAll(r => r.done_);
		}

		private static void Step(Routine r)
		{
			while (true)
			{
				if (!r.body_.MoveNext())
				{
					r.done_ = true;
					return;
				}
				Routine wait = r.body_.Current as Routine;
				if (wait == null || !wait.done_)
				{
					return;
				}
			}
		}
	}
}
