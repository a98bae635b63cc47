// Stand-in for UnityEngine.Plane (Unity engine, not rebuilt): plane maths and ray intersection.
namespace UnityEngine {
	public struct Plane {
		Vector3 m_Normal;

		public Plane(Vector3 inNormal, Vector3 inPoint) { m_Normal = inNormal.normalized; distance = -Vector3.Dot(m_Normal, inPoint); }

		public float distance { get; set; }

		public bool Raycast(Ray ray, out float enter) {
			float vdot = Vector3.Dot(ray.direction, m_Normal);
			float ndot = -Vector3.Dot(ray.origin, m_Normal) - distance;
			if (Mathf.Approximately(vdot, 0f)) { enter = 0f; return false; }
			enter = ndot / vdot;
			return enter > 0f;
		}
	}
}
