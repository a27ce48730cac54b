// Stand-in for Unity's Coroutine: an iterator run by Engine.Step, waiting on null, WaitForSeconds, WaitForEndOfFrame or another coroutine.
using System;
using System.Collections;

namespace UnityEngine
{
	public sealed class Coroutine
	{
		internal readonly MonoBehaviour owner;
		readonly IEnumerator routine;
		internal object wait;
		internal bool done;
		int wait_frame;
		double wait_until;
		Coroutine waiter;

		internal Coroutine(MonoBehaviour owner, IEnumerator routine)
		{
			this.owner = owner;
			this.routine = routine;
		}

		internal bool IsDue()
		{
			if (wait is Coroutine || wait is WaitForEndOfFrame)
			{
				return false;
			}
			return Engine.FrameCount > wait_frame && Engine.time >= wait_until;
		}

		// Runs the iterator up to its next wait.
		internal void Resume()
		{
			while (true)
			{
				bool more;
				try
				{
					more = routine.MoveNext();
				}
				catch (Exception e)
				{
					Debug.LogError(e);
					more = false;
				}
				if (done)
				{
					return;
				}
				if (!more)
				{
					done = true;
					if (waiter != null && !waiter.done)
					{
						waiter.Resume();
					}
					return;
				}
				wait = routine.Current;
				if (wait is IEnumerator nested)
				{
					wait = owner.StartCoroutine(nested);
				}
				if (wait is Coroutine child)
				{
					if (child.done)
					{
						continue;
					}
					child.waiter = this;
					return;
				}
				wait_frame = Engine.FrameCount;
				wait_until = wait is WaitForSeconds seconds ? Engine.time + seconds.seconds : 0;
				return;
			}
		}
	}
}
