// Stand-in for UnityEngine.Rigidbody2D and ConstantForce2D (Unity engine, not rebuilt): bodies are not simulated; they
// keep what the scripts set, an impulse changes the velocity, MovePosition and MoveRotation move the transform.
namespace UnityEngine {
	public enum RigidbodyType2D { Dynamic, Kinematic, Static }
	public enum RigidbodyInterpolation2D { None, Interpolate, Extrapolate }
	public enum RigidbodySleepMode2D { NeverSleep, StartAwake, StartAsleep }
	[System.Flags] public enum RigidbodyConstraints2D { None = 0, FreezePositionX = 1, FreezePositionY = 2, FreezeRotation = 4, FreezePosition = 3, FreezeAll = 7 }
	public enum ForceMode2D { Force, Impulse }

	public sealed class Rigidbody2D : Component {
		RigidbodyType2D type;
		Vector2 linear;
		float angular;
		public RigidbodyType2D bodyType {
			get => type;
			set { type = value; if (value == RigidbodyType2D.Static) { linear = Vector2.zero; angular = 0f; } }
		}
		public bool isKinematic { get => type == RigidbodyType2D.Kinematic; set => bodyType = value ? RigidbodyType2D.Kinematic : RigidbodyType2D.Dynamic; }
		public Vector2 velocity { get => linear; set { if (type != RigidbodyType2D.Static) linear = value; } }
		public float angularVelocity { get => angular; set { if (type != RigidbodyType2D.Static) angular = value; } }
		public float mass { get; set; } = 1f;
		public float angularDrag { get; set; } = 0.05f;
		public Vector2 centerOfMass { get; set; }
		public RigidbodyConstraints2D constraints { get; set; }
		public RigidbodyInterpolation2D interpolation { get; set; }
		public RigidbodySleepMode2D sleepMode { get; set; } = RigidbodySleepMode2D.StartAwake;
		public bool useFullKinematicContacts { get; set; }

		public Vector2 position { get => transform.position; set => transform.position = new Vector3(value.x, value.y, transform.position.z); }
		public float rotation { get => transform.eulerAngles.z; set { var e = transform.eulerAngles; transform.eulerAngles = new Vector3(e.x, e.y, value); } }
		public void MovePosition(Vector2 position) => this.position = position;
		public void MoveRotation(float angle) => rotation = angle;
		/// <summary>
		/// Only an impulse does anything here, and only to the linear velocity, with no spin from
		/// the position; a Force-mode force, which Unity applies over the next physics step, is
		/// dropped.
		/// </summary>
		public void AddForceAtPosition(Vector2 force, Vector2 position, ForceMode2D mode = ForceMode2D.Force) {
			if (mode == ForceMode2D.Impulse && type == RigidbodyType2D.Dynamic && mass > 0f) velocity += force / mass;
		}
		// Torque only acts through the simulation, which is not rebuilt.
		public void AddTorque(float torque, ForceMode2D mode = ForceMode2D.Force) { }
	}

	[RequireComponent(typeof(Rigidbody2D))]
	public sealed class ConstantForce2D : Behaviour {
		public Vector2 force { get; set; }
		public float torque { get; set; }
	}
}
