// Stand-in for Unity's Instantiate and serialization rules (Unity engine, not rebuilt): copies a hierarchy, its
// components field by field, pointing references into the copied hierarchy at the copies; lists and arrays copied.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;

namespace UnityEngine {
	public static class SerializedFields {
		const BindingFlags Flags = BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly;
		static readonly Assembly engine = typeof(Object).Assembly;
		static bool IsScript(Type t) => t.Assembly != engine && !t.Assembly.GetName().Name.StartsWith("Plugins");

		/// Fields Unity serializes: public or [SerializeField], not static, readonly or [NonSerialized].
		/// Engine and package stand-ins keep all their state in fields, so all of theirs are copied.
		public static IEnumerable<FieldInfo> Fields(Type type, bool forJson = false) {
			var chain = new List<Type>();
			for (var t = type; t != null && t != typeof(object) && t != typeof(Object); t = t.BaseType) chain.Insert(0, t);
			foreach (var t in chain)
				foreach (var f in t.GetFields(Flags))
					if (!f.IsDefined(typeof(NonSerializedAttribute)) && !f.IsInitOnly && !typeof(Delegate).IsAssignableFrom(f.FieldType) &&
						(!IsScript(t) && !forJson || (f.IsPublic || f.IsDefined(typeof(SerializeField))) && Serializable(f.FieldType)))
						yield return f;
		}
		public static bool Serializable(Type t) {
			// Jagged arrays and, on the next line, nested lists pass because the element check
			// recurses, while Unity's serializer skips fields of those types.
			if (t.IsArray) return t.GetArrayRank() == 1 && Serializable(t.GetElementType());
			if (t.IsGenericType) return t.GetGenericTypeDefinition() == typeof(List<>) && Serializable(t.GetGenericArguments()[0]);
			return t.IsPrimitive || t.IsEnum || t == typeof(string) || typeof(Object).IsAssignableFrom(t) || t.Assembly == engine && t.IsValueType || t.IsDefined(typeof(SerializableAttribute), false) && !t.IsAbstract;
		}
		internal static object CopyValue(object v, Dictionary<Object, Object> map) {
			switch (v) {
				// A null field stays null here even when its type is a [Serializable] class, while
				// Unity's serializer keeps no null for such fields and gives them a new default
				// instance.
				case null: return null;
				case Object o: return map != null && map.TryGetValue(o, out var m) ? m : o;
				case string _: return v;
				case Array a:
					var arr = Array.CreateInstance(a.GetType().GetElementType(), a.Length);
					for (int i = 0; i < a.Length; i++) arr.SetValue(CopyValue(a.GetValue(i), map), i);
					return arr;
				case IList l when v.GetType().IsGenericType && v.GetType().GetGenericTypeDefinition() == typeof(List<>):
					var list = (IList)Activator.CreateInstance(v.GetType());
					foreach (var e in l) list.Add(CopyValue(e, map));
					return list;
			}
			var type = v.GetType();
			if (type.IsPrimitive || type.IsEnum || !type.IsDefined(typeof(SerializableAttribute), false) || type.Assembly == engine && type.IsValueType) return v;
			var copy = New(type);
			CopyFields(v, copy, map);
			return copy;
		}
		internal static object New(Type t) {
			try { return Activator.CreateInstance(t, true); }
			catch (MissingMethodException) { return System.Runtime.CompilerServices.RuntimeHelpers.GetUninitializedObject(t); }
		}
		internal static void CopyFields(object from, object to, Dictionary<Object, Object> map) {
			foreach (var f in Fields(from.GetType())) f.SetValue(to, CopyValue(f.GetValue(from), map));
		}
	}

	static class Cloner {
		internal static Object Clone(Object original, Transform parent, bool worldSpace, (Vector3 pos, Quaternion rot)? pose) {
			if (original == null) throw new ArgumentException("The Object you want to instantiate is null.");
			if (!(original is GameObject) && !(original is Component)) {
				var o = (Object)SerializedFields.New(original.GetType());
				SerializedFields.CopyFields(original, o, null);
				o.name = original.name + "(Clone)";
				return o;
			}
			var src = original as GameObject ?? ((Component)original).gameObject;
			var map = new Dictionary<Object, Object>();
			Engine.BeginDefer();
			try {
				var root = CloneObject(src, map);
				root.name = src.name + "(Clone)";
				var t = root.transform;
				if (parent != null) t.SetParent(parent, false);
				if (pose.HasValue) { t.position = pose.Value.pos; t.rotation = pose.Value.rot; }
				else if (parent != null && worldSpace) { t.position = src.transform.position; t.rotation = src.transform.rotation; }
				foreach (var pair in map.ToList())
					if (pair.Key is Component c && !(c is Transform)) SerializedFields.CopyFields(c, pair.Value, map);
				foreach (var g in Engine.Hierarchy(root)) foreach (var c in g.components) Engine.Added(c);
			} finally { Engine.EndDefer(); }
			return map[original];
		}

		static GameObject CloneObject(GameObject src, Dictionary<Object, Object> map) {
			var go = new GameObject(src.name) { tag = src.tag, layer = src.layer };
			go.activeField = src.activeField;
			map[src] = go;
			foreach (var c in src.components) {
				if (c is Transform t) {
					var nt = t is RectTransform ? go.AddComponent<RectTransform>() : go.transform;
					nt.localPosition = t.localPosition; nt.localRotation = t.localRotation; nt.localScale = t.localScale;
					if (t is RectTransform r && nt is RectTransform nr) { nr.sizeDelta = r.sizeDelta; nr.pivot = r.pivot; nr.anchorMin = r.anchorMin; nr.anchorMax = r.anchorMax; }
					map[t] = nt;
					continue;
				}
				var copy = (Component)SerializedFields.New(c.GetType());
				go.Attach(copy);
				map[c] = copy;
			}
			foreach (var child in src.transform.children) {
				var cg = CloneObject(child.gameObject, map);
				cg.transform.SetParent(go.transform, false);
			}
			return go;
		}
	}
}
