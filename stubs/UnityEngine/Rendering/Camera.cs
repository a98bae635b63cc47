// Stand-in for UnityEngine.Camera, Light, QualitySettings and Gizmos (Unity engine, not rebuilt): real projection
// from the camera's position and rotation (looking along +z, screen origin bottom-left); nothing draws.
using System.Collections.Generic;
using System.Linq;

namespace UnityEngine {
	public sealed class Camera : Behaviour {
		static readonly List<Camera> made = new List<Camera>();
		public Camera() { made.Add(this); }
		static IEnumerable<Camera> Live() {
			made.RemoveAll(c => c.destroyed);
			return made.Where(c => c.enabled && c.gameObjectField != null && !c.gameObjectField.isAsset && c.gameObjectField.activeInHierarchy).ToList();
		}
		public static Camera main => Live().FirstOrDefault(c => c.CompareTag("MainCamera"));
		public static Camera[] allCameras => Live().ToArray();

		public bool orthographic { get; set; }
		public float orthographicSize { get; set; } = 5f;
		public float fieldOfView { get; set; } = 60f;
		public float nearClipPlane { get; set; } = 0.3f;
		public Color backgroundColor { get; set; } = new Color(0.19215687f, 0.3019608f, 0.4745098f, 0f);
		public RenderTexture targetTexture { get; set; }
		/// <summary>
		/// The pixel size is the whole screen or target texture, ignoring any viewport rect; Unity
		/// scales it by the camera's viewport rect.
		/// </summary>
		public int pixelWidth => targetTexture != null ? targetTexture.width : Screen.width;
		public int pixelHeight => targetTexture != null ? targetTexture.height : Screen.height;
		public float aspect => pixelHeight == 0 ? 1f : (float)pixelWidth / pixelHeight;
		// Nothing is drawn: the target texture stays blank.
		public void Render() { }

		// Half the view's height at camera depth z.
		float HalfHeight(float z) => orthographic ? orthographicSize : z * Mathf.Tan(fieldOfView * 0.5f * Mathf.Deg2Rad);
		public Vector3 WorldToViewportPoint(Vector3 position) {
			var p = Quaternion.Inverse(transform.rotation) * (position - transform.position);
			float hh = HalfHeight(p.z);
			return new Vector3(0.5f + p.x / (2f * hh * aspect), 0.5f + p.y / (2f * hh), p.z);
		}
		public Vector3 ViewportToWorldPoint(Vector3 position) {
			float hh = HalfHeight(position.z);
			var local = new Vector3((position.x - 0.5f) * 2f * hh * aspect, (position.y - 0.5f) * 2f * hh, position.z);
			return transform.position + transform.rotation * local;
		}
		public Vector3 WorldToScreenPoint(Vector3 position) {
			var v = WorldToViewportPoint(position);
			return new Vector3(v.x * pixelWidth, v.y * pixelHeight, v.z);
		}
		public Vector3 ScreenToWorldPoint(Vector3 position) => ViewportToWorldPoint(new Vector3(position.x / pixelWidth, position.y / pixelHeight, position.z));
		// From the near plane: through the point (perspective) or along the view (orthographic).
		public Ray ScreenPointToRay(Vector3 pos) {
			var origin = ScreenToWorldPoint(new Vector3(pos.x, pos.y, nearClipPlane));
			return new Ray(origin, orthographic ? transform.forward : origin - transform.position);
		}
	}

	public sealed class Light : Behaviour { }

	public static class QualitySettings {
		/// <summary>
		/// Fixed at six levels, starting at 3; in Unity the levels and the default come from the
		/// project's quality settings.
		/// </summary>
		static int level = 3;
		const int Levels = 6;
		public static int GetQualityLevel() => level;
		public static void SetQualityLevel(int index) => SetQualityLevel(index, true);
		public static void SetQualityLevel(int index, bool applyExpensiveChanges) => level = Mathf.Clamp(index, 0, Levels - 1);
	}

	// Editor-only debug drawing: not rebuilt.
	public static class Gizmos {
		public static Color color { get; set; } = Color.white;
		public static void DrawLine(Vector3 from, Vector3 to) { }
		public static void DrawCube(Vector3 center, Vector3 size) { }
	}
}
