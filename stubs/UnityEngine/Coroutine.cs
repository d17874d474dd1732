// Stand-in for UnityEngine.Coroutine (Unity 4.x): a running IEnumerator owned by a MonoBehaviour,
// resumed by the frame loop after Update (yield null: next frame; WaitForSeconds: scaled time;
// a Coroutine or IEnumerator: when that one ends).
using System;
using System.Collections;

namespace UnityEngine
{
	public sealed class Coroutine : YieldInstruction
	{
		internal readonly MonoBehaviour owner;
		internal readonly string methodName;
		readonly IEnumerator routine;
		internal bool done;
		Coroutine waitingFor;
		Coroutine waiter;
		int resumeFrame;
		double resumeTime;

		internal Coroutine(MonoBehaviour owner, IEnumerator routine, string methodName)
		{
			this.owner = owner;
			this.routine = routine;
			this.methodName = methodName;
		}

		internal bool Due
		{
			get { return waitingFor == null && Time.frameCount >= resumeFrame && Time.timeD >= resumeTime; }
		}

		internal void Step()
		{
			bool more;
			try { more = routine.MoveNext(); }
			catch (Exception e) { Debug.LogException(e); more = false; }
			if (done) return;
			if (!more)
			{
				done = true;
				Coroutine w = waiter;
				if (w != null && !w.done && w.owner)
				{
					w.waitingFor = null;
					w.Step();
				}
				return;
			}
			object y = routine.Current;
			resumeFrame = Time.frameCount + 1;
			resumeTime = 0;
			if (y is WaitForSeconds) resumeTime = Time.timeD + ((WaitForSeconds)y).seconds;
			Coroutine inner = y as Coroutine;
			if (y is IEnumerator) inner = owner.StartCoroutine((IEnumerator)y);
			if (inner != null && !inner.done)
			{
				waitingFor = inner;
				inner.waiter = this;
			}
		}
	}
}
