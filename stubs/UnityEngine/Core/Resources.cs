// Stand-in for UnityEngine.Resources and TextAsset (Unity engine, not rebuilt): a GameObject path gives the prefab the
// host registered; art (Sprite, Texture, AudioClip, Material, Font) is a blank placeholder named after the path;
// a TextAsset is the file under the output's Resources folder.
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Text;

namespace UnityEngine {
	public class TextAsset : Object {
		public byte[] bytes { get; internal set; }
		public string text => Encoding.UTF8.GetString(bytes);
	}

	public static class Resources {
		static readonly Dictionary<string, Func<GameObject>> prefabBuilders = new Dictionary<string, Func<GameObject>>();
		static readonly Dictionary<(string, Type), Object> loaded = new Dictionary<(string, Type), Object>();
		public static string Folder = Path.Combine(AppContext.BaseDirectory, "Resources");
		static readonly Type[] art = { typeof(Sprite), typeof(Texture2D), typeof(AudioClip), typeof(Material), typeof(Font) };

		/// The host registers the prefab for a Resources path; it is built once, as an asset, on first Load.
		public static void RegisterPrefab(string path, Func<GameObject> build) { prefabBuilders[path] = build; loaded.Remove((path, typeof(GameObject))); }

		public static T Load<T>(string path) where T : Object => Load(path, typeof(T)) as T;
		public static Object Load(string path) => Load(path, typeof(Object));
		public static Object Load(string path, Type type) {
			if (type == typeof(Texture)) type = typeof(Texture2D);
			if (loaded.TryGetValue((path, type), out var o) && o != null) return o;
			if ((type == typeof(Object) || type == typeof(GameObject)) && prefabBuilders.TryGetValue(path, out var build)) {
				var go = Engine.BuildAsset(build);
				go.name = Path.GetFileName(path);
				return loaded[(path, type)] = go;
			}
			if (type == typeof(Object) || type == typeof(TextAsset)) {
				var dir = Path.GetDirectoryName(Path.Combine(Folder, path));
				var file = Directory.Exists(dir) ? Directory.GetFiles(dir).FirstOrDefault(f => Path.GetFileNameWithoutExtension(f) == Path.GetFileName(path) || Path.GetFileName(f) == Path.GetFileName(path)) : null;
				return file == null ? null : loaded[(path, type)] = new TextAsset { name = Path.GetFileName(path), bytes = File.ReadAllBytes(file) };
			}
			if (!art.Any(a => type.IsAssignableFrom(a))) return null;
			var placeholder = (Object)SerializedFields.New(art.First(a => type.IsAssignableFrom(a)));
			placeholder.name = Path.GetFileName(path);
			return loaded[(path, type)] = placeholder;
		}
	}
}
