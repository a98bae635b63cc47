// Stand-in for UnityEngine's 2D joints and JointMotor2D (Unity engine, not rebuilt): not simulated, they keep what the
// scripts set; RequireComponent gives a joint's object a Rigidbody2D. reactionForce: the force on this body that stops
// it moving off the connected body (or the world) in one physics step.
namespace UnityEngine {
	public struct JointMotor2D {
		public float motorSpeed { get; set; }
		public float maxMotorTorque { get; set; }
	}

	[RequireComponent(typeof(Rigidbody2D))]
	public class Joint2D : Behaviour {
		public Rigidbody2D connectedBody { get; set; }
		public bool enableCollision { get; set; }
		public Vector2 reactionForce {
			get {
				var rb = GetComponent<Rigidbody2D>();
				if (!enabled || rb == null) return Vector2.zero;
				return ((connectedBody != null ? connectedBody.velocity : Vector2.zero) - rb.velocity) * rb.mass / Time.fixedDeltaTime;
			}
		}
	}

	public class AnchoredJoint2D : Joint2D {
		public Vector2 anchor { get; set; }
		public Vector2 connectedAnchor { get; set; }
	}

	public sealed class HingeJoint2D : AnchoredJoint2D {
		public bool useMotor { get; set; }
		public JointMotor2D motor { get; set; }
	}

	public sealed class SpringJoint2D : AnchoredJoint2D { }
	public sealed class FixedJoint2D : AnchoredJoint2D { }
	public sealed class FrictionJoint2D : AnchoredJoint2D { }
}
