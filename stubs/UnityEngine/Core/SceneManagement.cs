// Stand-in for UnityEngine.SceneManagement (Unity engine, not rebuilt): scenes are built by the builder the host
// registered with Engine.RegisterScene; LoadScene takes effect at the end of the frame.
using UnityEngine.Events;

namespace UnityEngine.SceneManagement {
	public struct Scene {
		internal Scene(string name) { this.name = name; }
		public string name { get; }
	}
	public enum LoadSceneMode { Single, Additive }

	public static class SceneManager {
		public static event UnityAction<Scene> sceneUnloaded;
		public static event UnityAction<Scene, LoadSceneMode> sceneLoaded;
		internal static void RaiseUnloaded(Scene s) => sceneUnloaded?.Invoke(s);
		internal static void RaiseLoaded(Scene s) => sceneLoaded?.Invoke(s, LoadSceneMode.Single);
		public static Scene GetActiveScene() => Engine.activeScene;
		public static void LoadScene(string sceneName) => Engine.RequestScene(sceneName);
		public static AsyncOperation LoadSceneAsync(string sceneName, LoadSceneMode mode) => LoadSceneAsync(sceneName);
		public static AsyncOperation LoadSceneAsync(string sceneName) {
			var op = new AsyncOperation();
			Engine.RequestScene(sceneName, op);
			return op;
		}
		public static AsyncOperation UnloadSceneAsync(string sceneName) {
			var op = new AsyncOperation();
			op.Complete();
			return op;
		}
	}
}
