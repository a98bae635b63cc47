// Stand-in for Anima2D's Bone2D and SpriteMeshInstance (Anima2D asset, not rebuilt): Bone2D marks the bones of a rig;
// SpriteMeshInstance holds the material it gives the renderer on its object (the renderer's when none was set).
using UnityEngine;

namespace Anima2D {
	public class Bone2D : MonoBehaviour {}

	public class SpriteMeshInstance : MonoBehaviour {
		[SerializeField] Material m_Material;
		public Material sharedMaterial {
			get { if (m_Material != null) return m_Material; var r = GetComponent<Renderer>(); return r != null ? r.sharedMaterial : null; }
			set => m_Material = value;
		}
	}
}
