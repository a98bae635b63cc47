// Stand-in for UnityEngine.GameObject (Unity engine, not rebuilt): components, activation, tags, Find, messages.
using System;
using System.Collections.Generic;
using System.Linq;

namespace UnityEngine {
	public sealed class GameObject : Object {
		[NonSerialized] internal readonly List<Component> components = new List<Component>();
		[NonSerialized] internal bool activeField = true, isAsset, keep;
		[NonSerialized] internal Transform transformField;
		string objectName;
		public override string name { get => objectName; set => objectName = value; }
		/// <summary>
		/// Any string is taken as a tag in this stub, while Unity throws when a tag that is not
		/// defined is set.
		/// </summary>
		public string tag { get; set; } = "Untagged";
		public int layer { get; set; }

		public GameObject() : this("New Game Object") { }
		public GameObject(string name, params Type[] components) {
			objectName = name;
			isAsset = Engine.buildingAsset > 0;
			Attach(new Transform());
			Engine.Register(this);
			foreach (var t in components) AddComponent(t);
		}

		public Transform transform => transformField;
		public GameObject gameObject => this;
		public bool activeSelf => activeField;
		public bool activeInHierarchy => !destroyed && activeField && (transformField.parent is null || transformField.parent.gameObject.activeInHierarchy);

		public void SetActive(bool value) {
			if (activeField == value) return;
			activeField = value;
			Engine.Refresh(this);
		}

		internal void Attach(Component c) {
			c.gameObjectField = this;
			if (c is Transform t) {
				var old = transformField;
				transformField = t;
				if (old is not null) { t.CopyFrom(old); components[components.IndexOf(old)] = t; return; }
			}
			components.Add(c);
		}

		public Component AddComponent(Type type) {
			if (type == typeof(RectTransform) && transformField is RectTransform) return transformField;
			// Only the first type of each RequireComponent is added in this stub; Unity also adds
			// its second and third types.
			foreach (RequireComponent r in type.GetCustomAttributes(typeof(RequireComponent), true))
				if (GetComponent(r.m_Type0) == null) AddComponent(r.m_Type0);
			var c = (Component)Activator.CreateInstance(type, true);
			Attach(c);
			Engine.Added(c);
			return c;
		}
		public T AddComponent<T>() where T : Component => (T)AddComponent(typeof(T));

		public Component GetComponent(Type type) => components.FirstOrDefault(c => !c.destroyed && type.IsInstanceOfType(c));
		public Component GetComponent(string type) => components.FirstOrDefault(c => !c.destroyed && c.GetType().Name == type);
		public T GetComponent<T>() => components.Where(c => !c.destroyed).OfType<T>().FirstOrDefault();
		public T[] GetComponents<T>() => components.Where(c => !c.destroyed).OfType<T>().ToArray();
		public T GetComponentInChildren<T>() => GetComponentInChildren<T>(false);
		public T GetComponentInChildren<T>(bool includeInactive) => GetComponentsInChildren<T>(includeInactive).FirstOrDefault();
		public T[] GetComponentsInChildren<T>() => GetComponentsInChildren<T>(false);
		public T[] GetComponentsInChildren<T>(bool includeInactive) => Engine.Hierarchy(this).Where(g => includeInactive || g.activeInHierarchy).SelectMany(g => g.GetComponents<T>()).ToArray();
		public T GetComponentInParent<T>() => GetComponentsInParent<T>(false).FirstOrDefault();
		public T[] GetComponentsInParent<T>() => GetComponentsInParent<T>(false);
		public T[] GetComponentsInParent<T>(bool includeInactive) {
			var list = new List<T>();
			for (var t = transformField; t is not null; t = t.parent)
				if (includeInactive || t.gameObject.activeInHierarchy) list.AddRange(t.gameObject.GetComponents<T>());
			return list.ToArray();
		}

		public void SendMessage(string methodName) => Messages.Send(this, methodName, null, false, SendMessageOptions.RequireReceiver);
		public void SendMessage(string methodName, object value) => Messages.Send(this, methodName, value, true, SendMessageOptions.RequireReceiver);
		public void SendMessage(string methodName, SendMessageOptions options) => Messages.Send(this, methodName, null, false, options);
		public void SendMessage(string methodName, object value, SendMessageOptions options) => Messages.Send(this, methodName, value, true, options);

		public static GameObject Find(string name) {
			if (name.Contains('/')) {
				var parts = name.Trim('/').Split('/');
				foreach (var root in Engine.Roots().Where(g => g.name == parts[0] && g.activeInHierarchy)) {
					var t = parts.Length == 1 ? root.transform : root.transform.Find(string.Join("/", parts.Skip(1)));
					if (t != null && t.gameObject.activeInHierarchy) return t.gameObject;
				}
				return null;
			}
			return Engine.All().FirstOrDefault(g => g.name == name && g.activeInHierarchy);
		}
		public static GameObject[] FindGameObjectsWithTag(string tag) => Engine.All().Where(g => g.tag == tag && g.activeInHierarchy).ToArray();
	}

	public enum SendMessageOptions { RequireReceiver, DontRequireReceiver }
}
