using System;
using System.Collections;
using System.Threading;

namespace CielaSpike
{
	/// <summary>
	/// A coroutine that runs its routine on a background thread. Yielding Ninja.JumpToUnity moves
	/// the routine onto the main thread, into the coroutine's frames, where Unity's yields work;
	/// Ninja.JumpBack moves it back to the background.
	/// </summary>
	public class Task : IEnumerator
	{
		private readonly IEnumerator routine;
		private volatile bool inBackground = true;
		private volatile bool backgroundBusy;
		private object current;

		public TaskState State { get; private set; }
		public Exception Exception { get; private set; }

		public Task(IEnumerator routine)
		{
			this.routine = routine;
			State = TaskState.Init;
		}

		public object Current
		{
			get { return current; }
		}

		public void Reset()
		{
			throw new NotSupportedException();
		}

		// Called by the coroutine each frame on the main thread.
		public bool MoveNext()
		{
			if (State == TaskState.Init) {
				State = TaskState.Running;
			}
			while (State == TaskState.Running) {
				current = null;
				if (backgroundBusy) {
					return true;
				}
				if (inBackground) {
					backgroundBusy = true;
					ThreadPool.QueueUserWorkItem (_ => runInBackground ());
					return true;
				}
				if (!step ()) {
					return false;
				}
				if (routine.Current == Ninja.JumpBack) {
					inBackground = true;
				} else if (routine.Current != Ninja.JumpToUnity) {
					current = routine.Current;
					return true;
				}
			}
			return false;
		}

		private void runInBackground()
		{
			try {
				while (step ()) {
					if (routine.Current == Ninja.JumpToUnity) {
						inBackground = false;
						break;
					}
				}
			} finally {
				backgroundBusy = false;
			}
		}

		private bool step()
		{
			try {
				if (routine.MoveNext ()) {
					return true;
				}
				State = TaskState.Done;
			} catch (Exception e) {
				Exception = e;
				State = TaskState.Error;
			}
			return false;
		}
	}
}
