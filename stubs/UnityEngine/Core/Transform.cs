// Stand-in for UnityEngine.Transform and RectTransform (Unity engine, not rebuilt): hierarchy, sibling order, real TRS math.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;

namespace UnityEngine {
	public class Transform : Component, IEnumerable {
		[NonSerialized] internal Transform parentField;
		[NonSerialized] internal readonly List<Transform> children = new List<Transform>();
		public Vector3 localPosition { get; set; }
		public Quaternion localRotation { get; set; } = Quaternion.identity;
		public Vector3 localScale { get; set; } = Vector3.one;

		internal virtual void CopyFrom(Transform t) {
			localPosition = t.localPosition; localRotation = t.localRotation; localScale = t.localScale;
			parentField = t.parentField; children.AddRange(t.children);
			foreach (var c in children) c.parentField = this;
			var siblings = parentField?.children ?? Engine.RootTransforms(t.gameObject);
			if (siblings.IndexOf(t) is int i && i >= 0) siblings[i] = this;
		}

		public Transform parent { get => parentField; set => SetParent(value, true); }
		public Transform root { get { var t = this; while (t.parentField is not null) t = t.parentField; return t; } }
		public int childCount => children.Count;
		public Transform GetChild(int index) => children[index];
		/// <summary>
		/// Walks a copy of the child list taken at the start, so every child is still visited even
		/// if children are reparented during a foreach; Unity's enumerator steps through the live
		/// list by index and can skip some.
		/// </summary>
		public IEnumerator GetEnumerator() => children.ToList().GetEnumerator();

		public void SetParent(Transform p) => SetParent(p, true);
		public void SetParent(Transform p, bool worldPositionStays) {
			if (ReferenceEquals(p, parentField)) return;
			Vector3 pos = position, scale = lossyScale; Quaternion rot = rotation;
			if (parentField is not null) parentField.children.Remove(this); else Engine.RemoveRoot(gameObject);
			parentField = p;
			if (p is not null) p.children.Add(this); else Engine.AddRoot(gameObject);
			if (worldPositionStays) {
				position = pos; rotation = rot;
				var ps = p is null ? Vector3.one : p.lossyScale;
				localScale = new Vector3(Div(scale.x, ps.x), Div(scale.y, ps.y), Div(scale.z, ps.z));
			}
			Engine.Refresh(gameObject);
		}
		static float Div(float a, float b) => b == 0f ? 0f : a / b;

		List<Transform> Siblings => parentField?.children ?? Engine.RootTransforms(gameObject);
		public int GetSiblingIndex() => Siblings.IndexOf(this);
		public void SetSiblingIndex(int index) {
			var s = Siblings; s.Remove(this);
			s.Insert(Math.Clamp(index, 0, s.Count), this);
		}
		public void SetAsFirstSibling() => SetSiblingIndex(0);
		public void SetAsLastSibling() => SetSiblingIndex(int.MaxValue);

		public Transform Find(string n) {
			var t = this;
			foreach (var part in n.Split('/')) {
				t = t.children.FirstOrDefault(c => c.name == part);
				if (t is null) return null;
			}
			return t;
		}

		public Vector3 position {
			get => parentField is null ? localPosition : parentField.TransformPoint(localPosition);
			set => localPosition = parentField is null ? value : parentField.InverseTransformPoint(value);
		}
		public Quaternion rotation {
			get => parentField is null ? localRotation : parentField.rotation * localRotation;
			set => localRotation = parentField is null ? value : Quaternion.Inverse(parentField.rotation) * value;
		}
		public Vector3 eulerAngles { get => rotation.eulerAngles; set => rotation = Quaternion.Euler(value); }
		public Vector3 localEulerAngles { get => localRotation.eulerAngles; set => localRotation = Quaternion.Euler(value); }
		public Vector3 lossyScale => parentField is null ? localScale : Vector3.Scale(parentField.lossyScale, localScale);
		public Vector3 right => rotation * Vector3.right;
		public Vector3 up => rotation * Vector3.up;
		public Vector3 forward => rotation * Vector3.forward;

		public Vector3 TransformPoint(Vector3 p) {
			var v = localRotation * Vector3.Scale(localScale, p) + localPosition;
			return parentField is null ? v : parentField.TransformPoint(v);
		}
		public Vector3 InverseTransformPoint(Vector3 p) {
			var v = Quaternion.Inverse(localRotation) * ((parentField is null ? p : parentField.InverseTransformPoint(p)) - localPosition);
			return new Vector3(Div(v.x, localScale.x), Div(v.y, localScale.y), Div(v.z, localScale.z));
		}
		public Vector3 TransformDirection(Vector3 d) => rotation * d;
	}

	public class RectTransform : Transform {
		public Vector2 sizeDelta { get; set; } = new Vector2(100f, 100f);
		public Vector2 pivot { get; set; } = new Vector2(0.5f, 0.5f);
		public Vector2 anchorMin { get; set; } = new Vector2(0.5f, 0.5f);
		public Vector2 anchorMax { get; set; } = new Vector2(0.5f, 0.5f);
		public Vector3 anchoredPosition3D { get => localPosition; set => localPosition = value; }
		/// <summary>
		/// anchoredPosition is simply localPosition here, and anchors and the parent's rect are
		/// ignored; in Unity it is measured from the anchor reference point inside the parent's
		/// rect.
		/// </summary>
		public Vector2 anchoredPosition { get => localPosition; set => localPosition = new Vector3(value.x, value.y, localPosition.z); }
		public Vector2 offsetMax {
			get => anchoredPosition + sizeDelta * (Vector2.one - pivot);
			set { var d = value - offsetMax; sizeDelta += d; anchoredPosition += d * pivot; }
		}
		/// <summary>
		/// The rect comes from sizeDelta alone; in Unity, stretched anchors also add the parent's
		/// size times (anchorMax - anchorMin).
		/// </summary>
		public Rect rect => new Rect(-pivot.x * sizeDelta.x, -pivot.y * sizeDelta.y, sizeDelta.x, sizeDelta.y);
		internal override void CopyFrom(Transform t) {
			base.CopyFrom(t);
			if (t is RectTransform r) { sizeDelta = r.sizeDelta; pivot = r.pivot; anchorMin = r.anchorMin; anchorMax = r.anchorMax; }
		}
	}
}
