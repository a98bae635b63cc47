// Stand-in for Anima2D's Bone2D, SpriteMesh and SpriteMeshInstance (Anima2D asset, not rebuilt): Bone2D marks the bones
// of a rig; SpriteMesh is a sprite's mesh asset (no art: a named placeholder); SpriteMeshInstance holds the sprite mesh
// it shows and the material it gives the renderer on its object (the renderer's when none was set).
using UnityEngine;

namespace Anima2D {
	public class Bone2D : MonoBehaviour {}

	public class SpriteMesh : Object {}

	public class SpriteMeshInstance : MonoBehaviour {
		[SerializeField] SpriteMesh m_SpriteMesh;
		[SerializeField] Material m_Material;
		public SpriteMesh spriteMesh { get => m_SpriteMesh; set => m_SpriteMesh = value; }
		public Material sharedMaterial {
			get { if (m_Material != null) return m_Material; var r = GetComponent<Renderer>(); return r != null ? r.sharedMaterial : null; }
			set => m_Material = value;
		}
	}
}
