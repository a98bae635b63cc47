// Stand-in for UnityEngine.Collider2D and its shapes (Unity engine, not rebuilt): the shape in local space, placed in
// the world by the collider's transform (offset respected), for the geometric queries of Physics2D.
using System;
using System.Collections.Generic;
using System.Linq;

namespace UnityEngine {
	public class Collider2D : Behaviour {
		public Vector2 offset { get; set; }
		public bool isTrigger { get; set; }
		public PhysicsMaterial2D sharedMaterial { get; set; }
		public Rigidbody2D attachedRigidbody => GetComponentInParent<Rigidbody2D>();
		public Bounds bounds => isActiveAndEnabled ? Shape().Bounds(transform.position.z) : default;
		public bool OverlapPoint(Vector2 point) => isActiveAndEnabled && Shape().Contains(point);

		internal Shape2D Shape() { var s = new Shape2D(); Build(s); return s; }
		internal virtual void Build(Shape2D s) { }
		internal Vector2 World(Vector2 local) => transform.TransformPoint(offset + local);
		internal Vector2[] World(Vector2[] local) => local.Select(World).ToArray();
	}

	public class PolygonCollider2D : Collider2D {
		List<Vector2[]> paths = new List<Vector2[]>();
		public Vector2[] points {
			get => paths.Count > 0 ? (Vector2[])paths[0].Clone() : new Vector2[0];
			set { paths.Clear(); paths.Add((Vector2[])value.Clone()); }
		}
		internal override void Build(Shape2D s) { foreach (var p in paths) if (p.Length > 2) s.loops.Add(World(p)); }
	}

	public class BoxCollider2D : Collider2D {
		public Vector2 size { get; set; } = Vector2.one;
		internal override void Build(Shape2D s) {
			float x = size.x / 2f, y = size.y / 2f;
			s.loops.Add(World(new[] { new Vector2(-x, -y), new Vector2(x, -y), new Vector2(x, y), new Vector2(-x, y) }));
		}
	}

	public class CircleCollider2D : Collider2D {
		public float radius { get; set; } = 0.5f;
		internal override void Build(Shape2D s) {
			var k = transform.lossyScale;
			s.circles.Add((World(Vector2.zero), radius * Math.Max(Math.Abs(k.x), Math.Abs(k.y))));
		}
	}

	public enum CapsuleDirection2D { Vertical, Horizontal }

	public class CapsuleCollider2D : Collider2D {
		public Vector2 size { get; set; } = new Vector2(0.5f, 1f);
		public CapsuleDirection2D direction { get; set; }
		internal override void Build(Shape2D s) {
			var k = transform.lossyScale;
			float w = Math.Abs(size.x * k.x), h = Math.Abs(size.y * k.y);
			bool vertical = direction == CapsuleDirection2D.Vertical;
			float r = (vertical ? w : h) / 2f, half = Math.Max((vertical ? h : w) / 2f - r, 0f);
			Vector2 axis = ((Vector2)(vertical ? transform.up : transform.right)).normalized, side = new Vector2(-axis.y, axis.x), c = World(Vector2.zero);
			s.circles.Add((c + axis * half, r));
			s.circles.Add((c - axis * half, r));
			if (half > 0f) s.loops.Add(new[] { c - axis * half - side * r, c + axis * half - side * r, c + axis * half + side * r, c - axis * half + side * r });
		}
	}

	public class PhysicsMaterial2D : Object {
		public PhysicsMaterial2D() { }
		public float friction { get; set; } = 0.4f;
		public float bounciness { get; set; }
	}

	// A collider's shape in world space: closed paths (even-odd inside) and circles.
	sealed class Shape2D {
		internal readonly List<Vector2[]> loops = new List<Vector2[]>();
		internal readonly List<(Vector2 c, float r)> circles = new List<(Vector2, float)>();

		internal bool Contains(Vector2 p) {
			foreach (var (c, r) in circles) if ((p - c).sqrMagnitude <= r * r) return true;
			bool inside = false;
			foreach (var l in loops)
				for (int i = 0, j = l.Length - 1; i < l.Length; j = i++)
					if ((l[i].y > p.y) != (l[j].y > p.y) && p.x < (l[j].x - l[i].x) * (p.y - l[i].y) / (l[j].y - l[i].y) + l[i].x) inside = !inside;
			return inside;
		}

		internal Bounds Bounds(float z) {
			var pts = loops.SelectMany(l => l).Select(p => (Vector3)p)
				.Concat(circles.SelectMany(c => new Vector3[] { c.c - Vector2.one * c.r, c.c + Vector2.one * c.r })).ToList();
			if (pts.Count == 0) return default;
			var b = new Bounds(new Vector3(pts[0].x, pts[0].y, z), Vector3.zero);
			foreach (var p in pts) b.Encapsulate(new Vector3(p.x, p.y, z));
			return b;
		}

		internal IEnumerable<Vector2> Vertices() => loops.SelectMany(l => l);
	}
}
