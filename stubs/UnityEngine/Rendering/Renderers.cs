// Stand-in for UnityEngine.Renderer and its kinds (Unity engine, not rebuilt): nothing draws; they keep the values set.
using System;

namespace UnityEngine {
	public class Renderer : Component {
		Material shared;
		[NonSerialized] bool instanced;
		public bool enabled { get; set; } = true;
		public int sortingOrder { get; set; }
		public string sortingLayerName { get; set; } = "Default";

		public Material sharedMaterial { get => shared; set { shared = value; instanced = false; } }
		// As Unity: the first read makes this renderer its own copy of the shared material.
		public Material material {
			get {
				if (!instanced && shared != null) { shared = new Material(shared) { name = shared.name + " (Instance)" }; instanced = true; }
				return shared;
			}
			set { shared = value; instanced = true; }
		}

		// World-space box of what the renderer would draw; an empty box at the object's position when it draws nothing known.
		public Bounds bounds {
			get {
				var b = LocalBounds();
				if (b == null) return new Bounds(transform.position, Vector3.zero);
				if (!Local) return b.Value;
				Vector3 min = b.Value.min, max = b.Value.max;
				var world = new Bounds(transform.TransformPoint(min), Vector3.zero);
				for (int i = 1; i < 8; i++)
					world.Encapsulate(transform.TransformPoint(new Vector3((i & 1) == 0 ? min.x : max.x, (i & 2) == 0 ? min.y : max.y, (i & 4) == 0 ? min.z : max.z)));
				return world;
			}
		}
		internal virtual bool Local => true;
		internal virtual Bounds? LocalBounds() {
			var mesh = GetComponent<MeshFilter>()?.sharedMesh;
			return mesh != null && mesh.vertexCount > 0 ? mesh.bounds : null;
		}
	}

	public class MeshRenderer : Renderer { }

	public class SkinnedMeshRenderer : Renderer {
		public Mesh sharedMesh { get; set; }
		internal override Bounds? LocalBounds() => sharedMesh != null && sharedMesh.vertexCount > 0 ? sharedMesh.bounds : null;
	}

	public sealed class SpriteRenderer : Renderer {
		static Material spritesDefault;
		public SpriteRenderer() { sharedMaterial = spritesDefault ??= new Material(Shader.Find("Sprites/Default")) { name = "Sprites-Default" }; }
		public Sprite sprite { get; set; }
		public Color color { get; set; } = Color.white;
	}

	public sealed class LineRenderer : Renderer {
		Vector3[] points = { Vector3.zero, new Vector3(0f, 0f, 1f) };
		public int positionCount { get => points.Length; set => Array.Resize(ref points, Math.Max(0, value)); }
		public void SetPosition(int index, Vector3 position) {
			if (index < 0 || index >= points.Length) { Debug.LogError("LineRenderer.SetPosition index out of bounds!"); return; }
			points[index] = position;
		}
		public Vector3 GetPosition(int index) => points[index];
		public float startWidth { get; set; } = 1f;
		public float endWidth { get; set; } = 1f;
		public float widthMultiplier { get; set; } = 1f;
		public Color startColor { get; set; } = Color.white;
		public Color endColor { get; set; } = Color.white;
		public bool useWorldSpace { get; set; } = true;
		public int numCapVertices { get; set; }
		internal override bool Local => !useWorldSpace;
		internal override Bounds? LocalBounds() {
			if (points.Length == 0) return null;
			var b = new Bounds(points[0], Vector3.zero);
			foreach (var p in points) b.Encapsulate(p);
			return b;
		}
	}

	public sealed class ParticleSystemRenderer : Renderer { }
	/// <summary>
	/// ParticleSystem has no members in this stub, so nothing emits, simulates or plays. Unity's
	/// ParticleSystem spawns and updates particles each frame and is driven through members such as
	/// Play, Stop and its modules.
	/// </summary>
	public sealed class ParticleSystem : Component { }
}
