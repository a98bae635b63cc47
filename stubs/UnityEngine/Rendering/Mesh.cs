// Stand-in for UnityEngine.Mesh, MeshFilter and BoneWeight (Unity engine, not rebuilt): mesh data kept as set
// (arrays copied in and out, as Unity), bounds from the vertices; nothing draws.
using System;

namespace UnityEngine {
	public sealed class Mesh : Object {
		Vector3[] verts = new Vector3[0];
		Vector2[] uvs = new Vector2[0];
		int[] tris = new int[0];
		Matrix4x4[] poses = new Matrix4x4[0];
		BoneWeight[] weights = new BoneWeight[0];

		public Vector3[] vertices { get => (Vector3[])verts.Clone(); set { verts = (Vector3[])value?.Clone() ?? new Vector3[0]; RecalculateBounds(); } }
		public int vertexCount => verts.Length;
		public Vector2[] uv { get => (Vector2[])uvs.Clone(); set => uvs = (Vector2[])value?.Clone() ?? new Vector2[0]; }
		public int[] triangles { get => (int[])tris.Clone(); set => tris = (int[])value?.Clone() ?? new int[0]; }
		public Matrix4x4[] bindposes { get => (Matrix4x4[])poses.Clone(); set => poses = (Matrix4x4[])value?.Clone() ?? new Matrix4x4[0]; }
		public BoneWeight[] boneWeights { get => (BoneWeight[])weights.Clone(); set => weights = (BoneWeight[])value?.Clone() ?? new BoneWeight[0]; }
		public Bounds bounds { get; set; }

		public void RecalculateBounds() {
			var b = new Bounds(verts.Length > 0 ? verts[0] : Vector3.zero, Vector3.zero);
			foreach (var v in verts) b.Encapsulate(v);
			bounds = b;
		}
		// Normals are only used for lighting, which is not rebuilt.
		public void RecalculateNormals() { }
	}

	public struct BoneWeight {
		public int boneIndex0 { get; set; }
		public int boneIndex1 { get; set; }
		public int boneIndex2 { get; set; }
		public int boneIndex3 { get; set; }
		public float weight0 { get; set; }
	}

	public sealed class MeshFilter : Component {
		Mesh shared;
		[NonSerialized] bool owned;
		public Mesh sharedMesh { get => shared; set { shared = value; owned = false; } }
		// As Unity: the first read gives this filter its own copy (or a new empty mesh).
		public Mesh mesh {
			get {
				if (!owned) {
					var name = shared?.name;
					shared = shared == null ? new Mesh() : Instantiate(shared);
					shared.name = name == null ? "" : name + " Instance";
					owned = true;
				}
				return shared;
			}
			set { shared = value; owned = true; }
		}
	}
}
