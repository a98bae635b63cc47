// Stand-in for Unity's message dispatch (Unity engine, not rebuilt): SendMessage and lifecycle calls by method name,
// private methods included; exceptions in scripts are logged and the frame goes on.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;

namespace UnityEngine {
	static class Messages {
		const BindingFlags Flags = BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly;
		static readonly Dictionary<(Type, string), MethodInfo[]> cache = new Dictionary<(Type, string), MethodInfo[]>();

		static MethodInfo[] Candidates(Type type, string name) {
			if (cache.TryGetValue((type, name), out var found)) return found;
			var list = new List<MethodInfo>();
			for (var t = type; t != null && t != typeof(object); t = t.BaseType)
				list.AddRange(t.GetMethods(Flags).Where(m => m.Name == name && m.GetParameters().Length <= 1 && !m.IsGenericMethod && !list.Any(b => b.GetBaseDefinition() == m)));
			return cache[(type, name)] = list.ToArray();
		}
		internal static MethodInfo Find(Type type, string name, int parameters) => Candidates(type, name).FirstOrDefault(m => m.GetParameters().Length == parameters);

		internal static object Invoke(object target, MethodInfo m, object[] args) {
			try { return m.Invoke(target, args); }
			catch (TargetInvocationException e) { Debug.LogException(e.InnerException ?? e); }
			catch (ArgumentException e) { Debug.LogError("Failed to call function " + m.Name + " of class " + target.GetType().Name + ": " + e.Message); }
			return null;
		}

		internal static bool Send(GameObject go, string name, object value, bool hasValue, SendMessageOptions options) {
			bool found = false;
			foreach (var c in go.components.OfType<MonoBehaviour>().Where(c => !c.destroyed).ToList()) {
				var all = Candidates(c.GetType(), name);
				if (all.Length == 0) continue;
				found = true;
				var m = hasValue ? all.FirstOrDefault(x => x.GetParameters().Length == 1 && Fits(x, value)) ?? all.FirstOrDefault(x => x.GetParameters().Length == 0)
					: all.FirstOrDefault(x => x.GetParameters().Length == 0);
				if (m == null) {
					Debug.LogError("Failed to call function " + name + " of class " + c.GetType().Name + (hasValue ? ": wrong argument type " + value?.GetType().Name : ": calling function " + name + " with no parameters but the function requires 1."));
					continue;
				}
				var r = Invoke(c, m, m.GetParameters().Length == 1 ? new[] { value } : null);
				if (r is IEnumerator e) Coroutines.Start(c, e);
			}
			if (!found && options == SendMessageOptions.RequireReceiver) NoReceiver(go, name);
			return found;
		}
		static bool Fits(MethodInfo m, object value) {
			var p = m.GetParameters()[0].ParameterType;
			return value == null ? !p.IsValueType : p.IsInstanceOfType(value);
		}
		internal static void NoReceiver(GameObject go, string name) => Debug.LogError("SendMessage " + name + " has no receiver! (" + go.name + ")");
	}

	static class Invokes {
		class Entry { public MonoBehaviour owner; public string name; public float at; }
		static readonly List<Entry> entries = new List<Entry>();
		internal static void Add(MonoBehaviour owner, string name, float time) {
			if (Messages.Find(owner.GetType(), name, 0) == null) { Debug.LogError("Trying to Invoke method: " + owner.GetType().Name + "." + name + " couldn't be called."); return; }
			entries.Add(new Entry { owner = owner, name = name, at = Time.time + time });
		}
		internal static void Cancel(MonoBehaviour owner) => entries.RemoveAll(e => e.owner == (object)owner);
		internal static void Step() {
			foreach (var e in entries.Where(e => e.at <= Time.time).OrderBy(e => e.at).ToList()) {
				if (!entries.Contains(e)) continue;
				if (e.owner.destroyed) { entries.Remove(e); continue; }
				entries.Remove(e);
				Engine.Call(e.owner, e.name);
			}
		}
		internal static void Clear() => entries.Clear();
	}
}
