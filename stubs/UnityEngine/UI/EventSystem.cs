// Stand-in for UnityEngine.EventSystems (Unity engine, not rebuilt): the current EventSystem and its selected
// object, which the host's clicks set (Selectable.Press).
using System;
using System.Collections.Generic;
using UnityEngine.UI;

namespace UnityEngine.EventSystems {
	public abstract class UIBehaviour : MonoBehaviour {
		public virtual bool IsActive() => isActiveAndEnabled;
	}

	public class EventSystem : UIBehaviour {
		static readonly List<EventSystem> systems = new List<EventSystem>();
		[NonSerialized] GameObject selected;

		public static EventSystem current {
			get { systems.RemoveAll(s => s == null); return systems.Count > 0 ? systems[0] : null; }
			set { if (systems.Remove(value)) systems.Insert(0, value); }
		}
		public GameObject currentSelectedGameObject => selected;

		public void SetSelectedGameObject(GameObject selected) {
			if (selected == this.selected) return;
			var old = this.selected;
			this.selected = selected;
			// Unity sends deselect and select events to every handler on both objects; this stub
			// calls only Selectable.OnSelected.
			if (old != null) foreach (var s in old.GetComponents<Selectable>()) s.OnSelected(false);
			if (selected != null) foreach (var s in selected.GetComponents<Selectable>()) s.OnSelected(true);
		}

		void OnEnable() => systems.Add(this);
		void OnDisable() => systems.Remove(this);
	}
}
