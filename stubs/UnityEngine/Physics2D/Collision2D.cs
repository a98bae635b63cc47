// Stand-in for UnityEngine.Collision2D and ContactPoint2D (Unity engine, not rebuilt), and the host's way to deliver a
// contact: Contacts2D.Send calls OnCollision*2D / OnTrigger*2D on the scripts of both objects.
using System;
using System.Collections.Generic;
using System.Linq;

namespace UnityEngine {
	public struct ContactPoint2D {
		internal ContactPoint2D(Vector2 point, Vector2 normal) { this.point = point; this.normal = normal; }
		public Vector2 point { get; }
		public Vector2 normal { get; }
	}

	public class Collision2D {
		GameObject other;
		internal Collision2D(GameObject self, GameObject other, bool exit) {
			this.other = other;
			// The first Collider2D in each object's children stands for that object, while Unity
			// reports the two colliders that actually touched.
			collider = other.GetComponentInChildren<Collider2D>();
			otherCollider = self.GetComponentInChildren<Collider2D>();
			rigidbody = collider != null ? collider.attachedRigidbody : other.GetComponentInParent<Rigidbody2D>();
			var mine = otherCollider != null ? otherCollider.attachedRigidbody : self.GetComponentInParent<Rigidbody2D>();
			relativeVelocity = (rigidbody != null ? rigidbody.velocity : Vector2.zero) - (mine != null ? mine.velocity : Vector2.zero);
			contacts = exit ? new ContactPoint2D[0] : Contacts2D.Points(self, other);
		}
		public GameObject gameObject => other;
		public Transform transform => other.transform;
		public Collider2D collider { get; }
		public Collider2D otherCollider { get; }
		public Rigidbody2D rigidbody { get; }
		public Vector2 relativeVelocity { get; }
		public ContactPoint2D[] contacts { get; }
	}

	public static class Contacts2D {
		// phase: "enter", "stay" or "exit". Both objects get the message about the other (a Collision2D, or the
		// other's Collider2D for a trigger); an exit collision has no contact points, as in Unity.
		public static void Send(GameObject a, GameObject b, string phase, bool trigger) {
			var p = phase.ToLowerInvariant() switch { "enter" => "Enter", "stay" => "Stay", "exit" => "Exit", _ => throw new ArgumentException("phase must be enter, stay or exit: " + phase) };
			var method = (trigger ? "OnTrigger" : "OnCollision") + p + "2D";
			foreach (var (self, other) in new[] { (a, b), (b, a) }) {
				object arg = trigger ? other.GetComponentInChildren<Collider2D>() : new Collision2D(self, other, p == "Exit");
				self.SendMessage(method, arg, SendMessageOptions.DontRequireReceiver);
			}
		}

		// Where the shapes meet: corners of each lying inside the other (two at most), else halfway between the objects.
		internal static ContactPoint2D[] Points(GameObject self, GameObject other) {
			var s = self.GetComponentInChildren<Collider2D>()?.Shape();
			var o = other.GetComponentInChildren<Collider2D>()?.Shape();
			// Every contact point gets this one normal, from the other object's position toward
			// this one, whatever the shapes; Unity takes each normal from the contact its physics
			// solves.
			Vector2 from = other.transform.position, to = self.transform.position, normal = (to - from).normalized;
			var pts = new List<Vector2>();
			if (s != null && o != null) pts.AddRange(s.Vertices().Where(o.Contains).Concat(o.Vertices().Where(s.Contains)).Take(2));
			if (pts.Count == 0) pts.Add((from + to) / 2f);
			return pts.Select(x => new ContactPoint2D(x, normal)).ToArray();
		}
	}
}
