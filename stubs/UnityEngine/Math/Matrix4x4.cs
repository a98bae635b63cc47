// Stand-in for UnityEngine.Matrix4x4 (Unity engine, not rebuilt): the scripts only copy it (Mesh.bindposes).
using System;

namespace UnityEngine {
	[Serializable]
	public struct Matrix4x4 { }
}
