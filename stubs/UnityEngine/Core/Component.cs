// Stand-in for UnityEngine.Component, Behaviour and MonoBehaviour (Unity engine, not rebuilt): lifecycle state,
// coroutines, Invoke and messages are run by Engine.
using System;
using System.Collections;

namespace UnityEngine {
	public class Component : Object {
		[NonSerialized] internal GameObject gameObjectField;
		[NonSerialized] internal bool awoken, live, started, registered;
		public GameObject gameObject => gameObjectField;
		public Transform transform => gameObjectField?.transform;
		public override string name { get => gameObjectField?.name; set => gameObjectField.name = value; }
		public string tag { get => gameObjectField.tag; set => gameObjectField.tag = value; }
		/// <summary>
		/// Any string is compared as it stands in this stub, unlike Unity, which reports a tag that
		/// is not defined as an error.
		/// </summary>
		public bool CompareTag(string t) => gameObjectField.tag == t;
		internal virtual bool IsEnabled => true;

		public T GetComponent<T>() => gameObjectField.GetComponent<T>();
		public T[] GetComponents<T>() => gameObjectField.GetComponents<T>();
		public T GetComponentInChildren<T>() => gameObjectField.GetComponentInChildren<T>();
		public T GetComponentInChildren<T>(bool includeInactive) => gameObjectField.GetComponentInChildren<T>(includeInactive);
		public T[] GetComponentsInChildren<T>() => gameObjectField.GetComponentsInChildren<T>();
		public T[] GetComponentsInChildren<T>(bool includeInactive) => gameObjectField.GetComponentsInChildren<T>(includeInactive);
		public T GetComponentInParent<T>() => gameObjectField.GetComponentInParent<T>();
		public T[] GetComponentsInParent<T>() => gameObjectField.GetComponentsInParent<T>();
		public T[] GetComponentsInParent<T>(bool includeInactive) => gameObjectField.GetComponentsInParent<T>(includeInactive);

		public void SendMessage(string methodName) => gameObjectField.SendMessage(methodName);
		public void SendMessage(string methodName, object value) => gameObjectField.SendMessage(methodName, value);
		public void SendMessage(string methodName, SendMessageOptions options) => gameObjectField.SendMessage(methodName, options);
	}

	public class Behaviour : Component {
		bool enabledField = true;
		public bool enabled {
			get => enabledField;
			set { if (enabledField == value) return; enabledField = value; Engine.Refresh(this); }
		}
		internal override bool IsEnabled => enabledField;
		public bool isActiveAndEnabled => enabledField && gameObjectField != null && gameObjectField.activeInHierarchy;
	}

	public class MonoBehaviour : Behaviour {
		public static void print(object message) => Debug.Log(message);

		public Coroutine StartCoroutine(IEnumerator routine) => Coroutines.Start(this, routine);
		public Coroutine StartCoroutine(string methodName) => StartCoroutine(methodName, null);
		public Coroutine StartCoroutine(string methodName, object value) {
			var m = Messages.Find(GetType(), methodName, value != null ? 1 : 0);
			return m == null ? null : Coroutines.Start(this, (IEnumerator)m.Invoke(this, value != null ? new[] { value } : null));
		}

		public void Invoke(string methodName, float time) => Invokes.Add(this, methodName, time);
	}
}
