// Stand-in for UnityEngine.Material and Shader (Unity engine, not rebuilt): a material keeps its shader and the
// property values set on it; nothing draws.
using System.Collections.Generic;

namespace UnityEngine {
	public class Material : Object {
		Dictionary<string, object> props = new Dictionary<string, object>();
		Material() { }
		public Material(Shader shader) { this.shader = shader; name = ""; }
		public Material(Material source) {
			shader = source.shader;
			name = source.name;
			props = new Dictionary<string, object>(source.props);
		}

		public Shader shader { get; set; }
		public Texture mainTexture { get => props.TryGetValue("_MainTex", out var t) ? t as Texture : null; set => props["_MainTex"] = value; }
		public Vector2 mainTextureScale { get => props.TryGetValue("_MainTex_ST", out var s) ? (Vector2)s : Vector2.one; set => props["_MainTex_ST"] = value; }

		public void SetFloat(string name, float value) => props[name] = value;
		public void SetInt(string name, int value) => props[name] = (float)value;
		public void SetColor(string name, Color value) => props[name] = value;
	}

	public sealed class Shader : Object {
		static readonly Dictionary<string, Shader> found = new Dictionary<string, Shader>();
		Shader() { }
		// Every shader the scripts name exists: the shader named so, the same one each time.
		public static Shader Find(string name) {
			if (!found.TryGetValue(name, out var s) || s == null) found[name] = s = new Shader { name = name };
			return s;
		}
	}
}
