// Unity engine stand-in: coroutines and their yield instructions.
using System;
using System.Collections;
using System.Collections.Generic;

namespace UnityEngine {
	public sealed class WaitForSeconds {
		internal readonly float seconds;
		public WaitForSeconds(float seconds) { this.seconds = seconds; }
	}

	public sealed class WaitForEndOfFrame { }

	public abstract class CustomYieldInstruction : IEnumerator {
		public abstract bool keepWaiting { get; }
		public object Current { get { return null; } }
		public bool MoveNext() { return keepWaiting; }
		public virtual void Reset() { }
	}

	// a running routine; a yielded IEnumerator (or CustomYieldInstruction) runs nested on its stack
	public sealed class Coroutine {
		internal readonly MonoBehaviour owner;
		internal readonly IEnumerator routine;
		readonly Stack<IEnumerator> stack = new Stack<IEnumerator>();
		internal bool done, endOfFrame;
		double resumeAt;
		Coroutine waitFor;
		int frame;

		internal Coroutine(MonoBehaviour owner, IEnumerator routine) {
			this.owner = owner;
			this.routine = routine;
			stack.Push(routine);
		}

		// ready in the frame's coroutine pass (or its end-of-frame pass); never twice in one frame
		internal bool Ready(bool endPass) {
			if (done) return false;
			if (endPass) return endOfFrame;
			return !endOfFrame && frame < Time.frameCount && Time.timeD >= resumeAt && (waitFor == null || waitFor.done);
		}

		internal void Step() {
			frame = Time.frameCount;
			endOfFrame = false;
			waitFor = null;
			resumeAt = 0;
			while (!done && stack.Count > 0) {
				IEnumerator top = stack.Peek();
				bool more;
				try {
					more = top.MoveNext();
				} catch (Exception e) {
					UnityHost.Log(e, owner, "coroutine " + routine.GetType().Name);
					done = true;
					return;
				}
				if (!more) {
					stack.Pop();
					continue;
				}
				object y = top.Current;
				if (y is IEnumerator) {
					stack.Push((IEnumerator)y);
					continue;
				}
				if (y is WaitForSeconds) resumeAt = Time.timeD + ((WaitForSeconds)y).seconds;
				else if (y is WaitForEndOfFrame) endOfFrame = true;
				else if (y is Coroutine) waitFor = (Coroutine)y;
				return;
			}
			done = true;
			foreach (Coroutine c in UnityHost.coroutines.ToArray())
				if (c.waitFor == this && !c.done) c.Step();	// a routine waiting on this one goes on at once
		}
	}
}
