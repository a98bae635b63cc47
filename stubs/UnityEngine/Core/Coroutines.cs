// Stand-in for Unity's coroutine scheduler and yield instructions (Unity engine, not rebuilt).
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;

namespace UnityEngine {
	public class YieldInstruction { }
	public sealed class WaitForEndOfFrame : YieldInstruction { }
	public class WaitForSecondsRealtime : CustomYieldInstruction {
		float until;
		public WaitForSecondsRealtime(float time) { until = Time.realtimeSinceStartup + time; }
		public override bool keepWaiting => Time.realtimeSinceStartup < until;
	}
	public abstract class CustomYieldInstruction : IEnumerator {
		public abstract bool keepWaiting { get; }
		public object Current => null;
		public bool MoveNext() => keepWaiting;
		public void Reset() { }
	}
	public class AsyncOperation : YieldInstruction {
		public virtual bool isDone { get; internal set; }
		public event Action<AsyncOperation> completed;
		internal void Complete() { isDone = true; completed?.Invoke(this); }
	}

	public sealed class Coroutine : YieldInstruction {
		internal MonoBehaviour owner;
		internal readonly Stack<IEnumerator> stack = new Stack<IEnumerator>();
		internal IEnumerator routine;
		internal object wait;
		internal bool done;
	}

	static class Coroutines {
		static readonly List<Coroutine> running = new List<Coroutine>();
		internal static Coroutine Start(MonoBehaviour owner, IEnumerator routine) {
			if (routine == null) return null;
			var co = new Coroutine { owner = owner, routine = routine };
			co.stack.Push(routine);
			running.Add(co);
			Run(co);
			return co;
		}
		internal static void Stop(MonoBehaviour owner) {
			foreach (var co in running.Where(c => c.owner == (object)owner).ToList()) {
				co.done = true;
				running.Remove(co);
			}
		}
		internal static void Clear() => running.Clear();

		static bool Ready(Coroutine co, bool endOfFrame) {
			switch (co.wait) {
				// Resumes after LateUpdate in Engine.Frame with nothing rendered, where Unity
				// resumes it after the frame is rendered.
				case WaitForEndOfFrame _: return endOfFrame;
				case Coroutine c: return !endOfFrame && c.done;
				case AsyncOperation op: return !endOfFrame && op.isDone;
				case IEnumerator e: return !endOfFrame && !e.MoveNext();
				default: return !endOfFrame;
			}
		}
		internal static void Step(bool endOfFrame) {
			foreach (var co in running.ToList())
				if (!co.done && Ready(co, endOfFrame)) Run(co);
		}
		static void Run(Coroutine co) {
			while (!co.done) {
				var top = co.stack.Peek();
				bool moved;
				try { moved = top.MoveNext(); }
				catch (Exception e) { Debug.LogException(e); moved = false; co.stack.Clear(); }
				if (!moved) {
					if (co.stack.Count > 0) co.stack.Pop();
					if (co.stack.Count == 0) { co.done = true; running.Remove(co); }
					continue;
				}
				var y = top.Current;
				if (y is IEnumerator nested && !(y is CustomYieldInstruction)) { co.stack.Push(nested); continue; }
				co.wait = y;
				return;
			}
		}
	}
}
