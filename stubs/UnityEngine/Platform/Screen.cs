// Stand-in for UnityEngine.Screen and Resolution (Unity engine, not rebuilt): a 1366x768 screen unless the host or
// SetResolution changes it.
namespace UnityEngine {
	public struct Resolution {
		public int width { get; set; }
		public int height { get; set; }
		public int refreshRate { get; set; }
		public override string ToString() => width + " x " + height + " @ " + refreshRate + "Hz";
	}

	public static class Screen {
		public static int width { get; private set; } = 1366;
		public static int height { get; private set; } = 768;
		public static bool fullScreen { get; set; } = true;
		public static Resolution currentResolution => new Resolution { width = width, height = height, refreshRate = 60 };
		public static Resolution[] resolutions {
			get {
				var sizes = new[] { (800, 600), (1024, 768), (1280, 720), (1366, 768), (1600, 900), (1920, 1080) };
				var list = new Resolution[sizes.Length];
				for (int i = 0; i < sizes.Length; i++) list[i] = new Resolution { width = sizes[i].Item1, height = sizes[i].Item2, refreshRate = 60 };
				return list;
			}
		}
		public static void SetResolution(int width, int height, bool fullscreen) {
			// Takes effect at once; in Unity the switch happens when the current frame ends, so
			// width and height read the old size until then.
			Screen.width = width; Screen.height = height; fullScreen = fullscreen;
		}
		// host API
		public static void Reset() => SetResolution(1366, 768, true);
	}
}
