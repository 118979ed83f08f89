/*
 * Runs an IEnumerator on its owner through Wrapper, which advances the routine itself so the pause
 * and stop flags take effect between steps. A paused task holds its current step, and a stopped
 * task ends at the wrapper's next loop check.
 */
using System.Collections;
using UnityEngine;

namespace Inutil
{
	/// <summary>
	/// A coroutine run on its owner that can be paused, resumed and stopped.
	/// </summary>
	public class Task
	{
		private MonoBehaviour owner;
		private IEnumerator routine;
		private bool started;
		private bool running;
		private bool paused;

		public Task(MonoBehaviour owner, IEnumerator routine, bool autoStart)
		{
			this.owner = owner;
			this.routine = routine;
			if (autoStart)
			{
				StartOrResume();
			}
		}

		public void StartOrResume()
		{
			paused = false;
			// Only the first call starts the coroutine; later calls just clear the pause flag, so
			// a finished or stopped task never restarts.
			if (!started)
			{
				started = true;
				running = true;
				owner.StartCoroutine(Wrapper());
			}
		}

		public void Pause()
		{
			paused = true;
		}

		public void Resume()
		{
			paused = false;
		}

		public void Stop()
		{
			running = false;
		}

		private IEnumerator Wrapper()
		{
			while (running)
			{
				if (paused)
				{
					yield return null;
				}
				else if (routine.MoveNext())
				{
					yield return routine.Current;
				}
				else
				{
					running = false;
				}
			}
		}
	}
}
