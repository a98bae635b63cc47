// Stand-in for UnityEngine.Physics2D, RaycastHit2D, RaycastHit and LayerMask (Unity engine, not rebuilt): queries
// answered by geometry against the enabled 2D colliders on active objects, in world space.
using System;
using System.Collections.Generic;
using System.Linq;

namespace UnityEngine {
	public static class Physics2D {
		public const int DefaultRaycastLayers = ~(1 << 2);
		public static bool queriesHitTriggers { get; set; } = true;

		static IEnumerable<Collider2D> Candidates(int layerMask) => Object.FindObjectsOfType<Collider2D>()
			.Where(c => c.enabled && (queriesHitTriggers || !c.isTrigger) && (layerMask & (1 << c.gameObject.layer)) != 0);

		// As Unity: each collider is taken to lie in the plane z = its transform's world z.
		public static RaycastHit2D GetRayIntersection(Ray ray, float distance = Mathf.Infinity, int layerMask = DefaultRaycastLayers) =>
			GetRayIntersectionAll(ray, distance, layerMask).FirstOrDefault();
		public static RaycastHit2D[] GetRayIntersectionAll(Ray ray, float distance = Mathf.Infinity, int layerMask = DefaultRaycastLayers) {
			var hits = new List<RaycastHit2D>();
			Vector3 o = ray.origin, d = ray.direction;
			if (Math.Abs(d.z) < 1e-9f) return hits.ToArray();
			foreach (var c in Candidates(layerMask)) {
				float t = (c.transform.position.z - o.z) / d.z;
				if (t < 0f || t > distance) continue;
				var p = o + d * t;
				if (c.Shape().Contains(p)) hits.Add(new RaycastHit2D(c, p, -(Vector2)d, t));
			}
			return hits.OrderBy(h => h.distance).ToArray();
		}
	}

	public struct RaycastHit2D {
		Collider2D hitCollider;
		internal RaycastHit2D(Collider2D collider, Vector2 point, Vector2 normal, float distance) {
			hitCollider = collider; this.point = point; this.normal = normal; this.distance = distance;
		}
		public Collider2D collider => hitCollider;
		public Vector2 point { get; set; }
		public Vector2 normal { get; set; }
		public float distance { get; set; }
		public Rigidbody2D rigidbody => hitCollider != null ? hitCollider.attachedRigidbody : null;
		public Transform transform { get { var r = rigidbody; return r != null ? r.transform : hitCollider != null ? hitCollider.transform : null; } }
	}

	// 3D hit: the scripts only declare fields of this type.
	public struct RaycastHit { }

	public struct LayerMask {
		// Unity's built-in layers and the project's own layers (named by the scripts).
		static readonly string[] names = { "Default", "TransparentFX", "Ignore Raycast", null, "Water", "UI", null, null, "vehicle", "player only", "objects only" };
		public static int NameToLayer(string layerName) => string.IsNullOrEmpty(layerName) ? -1 : Array.IndexOf(names, layerName);
	}
}
