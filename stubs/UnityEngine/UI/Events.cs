// Stand-in for UnityEngine.Events.UnityEvent (Unity engine, not rebuilt): runtime listeners and the inspector's
// persistent calls (target, method name, argument), which Instantiate copies with the target pointed at the copy.
using System;
using System.Collections.Generic;
using System.Reflection;
using System.Runtime.ExceptionServices;

namespace UnityEngine.Events {
	[Serializable]
	public abstract class UnityEventBase {
		[SerializeField] List<PersistentCall> m_PersistentCalls = new List<PersistentCall>();
		[NonSerialized] List<Delegate> m_Calls = new List<Delegate>();

		protected void Add(Delegate call) { if (call != null) m_Calls.Add(call); }

		// Host: what the inspector wires. No argument: the method takes the event's arguments, or none.
		public void AddPersistentListener(Object target, string methodName) =>
			m_PersistentCalls.Add(new PersistentCall { target = target, methodName = methodName });
		// Host: an inspector call with a fixed argument (bool, int, float, string or an Object).
		public void AddPersistentListener(Object target, string methodName, object argument) =>
			m_PersistentCalls.Add(new PersistentCall { target = target, methodName = methodName, hasArgument = true, argument = argument });

		protected void InvokeAll(object[] args, Action<Delegate> run) {
			foreach (var p in m_PersistentCalls.ToArray()) p.Invoke(args);
			foreach (var d in m_Calls.ToArray()) run(d);
		}
	}

	[Serializable]
	sealed class PersistentCall {
		public Object target;
		public string methodName;
		public bool hasArgument;
		public object argument;

		internal void Invoke(object[] args) {
			if (target == null) return;
			var pass = hasArgument ? new[] { argument } : args;
			var m = Find(target.GetType(), pass);
			if (m == null && !hasArgument && pass.Length > 0) m = Find(target.GetType(), pass = new object[0]);
			if (m == null) { Debug.LogError("UnityEvent: no method " + methodName + " fitting the arguments on " + target.name + " (" + target.GetType().Name + ")"); return; }
			try { m.Invoke(target, pass); }
			catch (TargetInvocationException e) { ExceptionDispatchInfo.Capture(e.InnerException ?? e).Throw(); }
		}
		MethodInfo Find(Type type, object[] args) {
			for (var t = type; t != null; t = t.BaseType)
				foreach (var m in t.GetMethods(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly)) {
					if (m.Name != methodName || m.IsGenericMethodDefinition) continue;
					var ps = m.GetParameters();
					bool fits = ps.Length == args.Length;
					for (int i = 0; fits && i < ps.Length; i++)
						fits = args[i] == null ? !ps[i].ParameterType.IsValueType : ps[i].ParameterType.IsInstanceOfType(args[i]);
					if (fits) return m;
				}
			return null;
		}
	}

	[Serializable]
	public class UnityEvent : UnityEventBase {
		public void AddListener(UnityAction call) => Add(call);
		public void Invoke() => InvokeAll(new object[0], d => ((UnityAction)d)());
	}

	[Serializable]
	public class UnityEvent<T0> : UnityEventBase {
		public void AddListener(UnityAction<T0> call) => Add(call);
		public void Invoke(T0 arg0) => InvokeAll(new object[] { arg0 }, d => ((UnityAction<T0>)d)(arg0));
	}
}
