// Stand-in for UnityEngine.UI.ScrollRect (Unity engine, not rebuilt): normalized positions computed from the
// content and viewport rects and set by moving the content, as Unity; no dragging or inertia (velocity is kept).
using System;
using UnityEngine.EventSystems;

namespace UnityEngine.UI {
	public class ScrollRect : UIBehaviour {
		[SerializeField] RectTransform m_Content, m_Viewport;
		[SerializeField] bool m_Horizontal = true, m_Vertical = true;
		[NonSerialized] Vector2 m_Velocity;
		public RectTransform content { get => m_Content; set => m_Content = value; }
		public RectTransform viewport { get => m_Viewport; set => m_Viewport = value; }
		public bool horizontal { get => m_Horizontal; set => m_Horizontal = value; }
		public bool vertical { get => m_Vertical; set => m_Vertical = value; }
		public Vector2 velocity { get => m_Velocity; set => m_Velocity = value; }
		public void StopMovement() => m_Velocity = Vector2.zero;

		public Vector2 normalizedPosition {
			get => new Vector2(horizontalNormalizedPosition, verticalNormalizedPosition);
			set { SetNormalizedPosition(value.x, 0); SetNormalizedPosition(value.y, 1); }
		}
		public float horizontalNormalizedPosition { get => GetNormalizedPosition(0); set => SetNormalizedPosition(value, 0); }
		public float verticalNormalizedPosition { get => GetNormalizedPosition(1); set => SetNormalizedPosition(value, 1); }

		RectTransform View => m_Viewport != null ? m_Viewport : transform as RectTransform;
		// content's rect in the viewport's space: (min, size) on the axis
		bool Bounds(int axis, out float viewMin, out float viewSize, out float contentMin, out float contentSize) {
			viewMin = viewSize = contentMin = contentSize = 0f;
			var view = View;
			if (m_Content == null || view == null) return false;
			viewMin = view.rect.min[axis]; viewSize = view.rect.size[axis];
			var r = m_Content.rect;
			float a = view.InverseTransformPoint(m_Content.TransformPoint(r.min))[axis], b = view.InverseTransformPoint(m_Content.TransformPoint(r.max))[axis];
			contentMin = Math.Min(a, b); contentSize = Math.Abs(b - a);
			return true;
		}
		float GetNormalizedPosition(int axis) {
			if (!Bounds(axis, out var viewMin, out var viewSize, out var contentMin, out var contentSize)) return 0f;
			if (contentSize <= viewSize) return viewMin > contentMin ? 1f : 0f;
			return (viewMin - contentMin) / (contentSize - viewSize);
		}
		void SetNormalizedPosition(float value, int axis) {
			if (!Bounds(axis, out var viewMin, out var viewSize, out var contentMin, out var contentSize)) return;
			var p = m_Content.anchoredPosition;
			p[axis] += viewMin - value * (contentSize - viewSize) - contentMin;
			m_Content.anchoredPosition = p;
		}
	}
}
