// Stand-in for Unity's player loop (Unity engine, not rebuilt): object registry, lifecycle messages, the frame loop,
// destruction at the end of the frame and scene loading. The host (example/, tests) drives it through Engine.Frame.
using System;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using UnityEngine.SceneManagement;

namespace UnityEngine {
	public static class Engine {
		internal static int buildingAsset, defer;
		static readonly List<GameObject> objects = new List<GameObject>();
		static readonly List<Transform> roots = new List<Transform>();
		static readonly List<Component> components = new List<Component>();
		static readonly List<Component> pending = new List<Component>();
		static readonly List<Object> toDestroy = new List<Object>();
		static readonly List<(Object obj, float at)> timedDestroy = new List<(Object, float)>();
		static readonly Dictionary<string, Action> sceneBuilders = new Dictionary<string, Action>();
		internal static Scene activeScene;
		static string sceneToLoad;
		static AsyncOperation sceneOp;
		static float fixedAccumulator;
		public static float FrameTime = 1f / 60f;
		public static bool QuitRequested { get; internal set; }

		internal static void Register(GameObject go) {
			if (go.isAsset) return;
			objects.Add(go);
			roots.Add(go.transform);
		}
		internal static void AddRoot(GameObject go) { if (!go.isAsset && !roots.Contains(go.transform)) roots.Add(go.transform); }
		internal static void RemoveRoot(GameObject go) => roots.Remove(go.transform);
		internal static List<Transform> RootTransforms(GameObject go) => go.isAsset ? new List<Transform> { go.transform } : roots;
		public static IEnumerable<GameObject> All() => objects.Where(g => !g.destroyed).ToList();
		internal static IEnumerable<GameObject> Roots() => roots.Select(t => t.gameObject).Where(g => !g.destroyed).ToList();
		internal static IEnumerable<GameObject> Hierarchy(GameObject go) {
			yield return go;
			foreach (var c in go.transform.children.ToList())
				foreach (var g in Hierarchy(c.gameObject)) yield return g;
		}
		internal static IEnumerable<Object> Live() => All().Where(g => g.activeInHierarchy).SelectMany(g => new Object[] { g }.Concat(g.components.Where(c => !c.destroyed)));

		// lifecycle
		internal static void Added(Component c) {
			if (c.gameObject.isAsset || c is Transform || c.registered) return;
			c.registered = true;
			components.Add(c);
			Refresh(c);
		}
		internal static void Refresh(GameObject go) {
			foreach (var g in Hierarchy(go).ToList())
				foreach (var c in g.components.ToList()) Refresh(c);
		}
		internal static void Refresh(Component c) {
			if (c.destroyed || c.gameObject.isAsset) return;
			if (defer > 0) { if (!pending.Contains(c)) pending.Add(c); return; }
			bool active = c.gameObject.activeInHierarchy;
			if (active && !c.awoken) {
				c.awoken = true;
				Call(c, "Awake");
				if (c.destroyed) return;
				active = c.gameObject.activeInHierarchy;
			}
			bool live = active && c.IsEnabled;
			if (live == c.live) return;
			c.live = live;
			if (!active && c is MonoBehaviour mb) Coroutines.Stop(mb);
			Call(c, live ? "OnEnable" : "OnDisable");
		}
		public static void BeginDefer() => defer++;
		public static void EndDefer() {
			if (--defer > 0) return;
			var list = pending.ToList();
			pending.Clear();
			foreach (var c in list) Refresh(c);
		}
		/// Builds a prefab: objects made inside are assets (no lifecycle, not in the scene).
		public static GameObject BuildAsset(Func<GameObject> build) {
			buildingAsset++;
			try { return build(); } finally { buildingAsset--; }
		}

		internal static void Call(Component c, string method) {
			var m = Messages.Find(c.GetType(), method, 0);
			if (m == null) return;
			var r = Messages.Invoke(c, m, null);
			if (r is System.Collections.IEnumerator e && c is MonoBehaviour mb) Coroutines.Start(mb, e);
		}

		// frame loop
		public static void Frame() {
			// Time moves by the fixed FrameTime each frame whatever real time passes, where Unity
			// takes frame length from the clock.
			Time.Advance(FrameTime);
			foreach (var c in components.ToList())
				if (c.live && !c.started && !c.destroyed) { c.started = true; Call(c, "Start"); }
			fixedAccumulator += Time.deltaTime;
			// FixedUpdate repeats with no cap until the accumulator drops below fixedDeltaTime,
			// e.g. FrameTime 0.1 with fixedDeltaTime 0.02 gives five calls; Unity limits this
			// catch-up by Time.maximumDeltaTime, and Frame itself runs no physics step after these
			// calls as Unity does.
			while (Time.fixedDeltaTime > 0f && fixedAccumulator >= Time.fixedDeltaTime) {
				fixedAccumulator -= Time.fixedDeltaTime;
				Phase("FixedUpdate");
			}
			Phase("Update");
			Coroutines.Step(false);
			Invokes.Step();
			Phase("LateUpdate");
			Coroutines.Step(true);
			EndOfFrame();
			Input.EndFrame();
		}
		public static void Frames(int n) { for (int i = 0; i < n && !QuitRequested; i++) Frame(); }
		static void Phase(string method) {
			foreach (var c in components.ToList())
				if (c.live && c.started && !c.destroyed) Call(c, method);
		}
		static void EndOfFrame() {
			foreach (var d in timedDestroy.Where(d => d.at <= Time.time).ToList()) { timedDestroy.Remove(d); toDestroy.Add(d.obj); }
			while (toDestroy.Count > 0) {
				var list = toDestroy.ToList();
				toDestroy.Clear();
				foreach (var o in list) DestroyNow(o);
			}
			if (sceneToLoad != null) { var s = sceneToLoad; var op = sceneOp; sceneToLoad = null; sceneOp = null; LoadSceneNow(s); op?.Complete(); }
		}

		// destruction
		internal static void Destroy(Object obj, float t) {
			if (obj is null) return;
			if (t > 0f) timedDestroy.Add((obj, Time.time + t)); else if (!toDestroy.Contains(obj)) toDestroy.Add(obj);
		}
		internal static void DestroyNow(Object obj) {
			if (obj is null || obj.destroyed) return;
			if (obj is GameObject go) {
				var all = Hierarchy(go).ToList();
				foreach (var g in all) foreach (var c in g.components.ToList()) Disable(c);
				foreach (var g in all) foreach (var c in g.components.ToList()) { if (c.awoken) Call(c, "OnDestroy"); c.destroyed = true; components.Remove(c); }
				go.transform.parentField?.children.Remove(go.transform);
				foreach (var g in all) { g.destroyed = true; objects.Remove(g); roots.Remove(g.transform); }
			} else if (obj is Component c && !(c is Transform)) {
				Disable(c);
				if (c.awoken) Call(c, "OnDestroy");
				c.destroyed = true;
				components.Remove(c);
				c.gameObject.components.Remove(c);
			} else obj.destroyed = true;
		}
		static void Disable(Component c) {
			if (c is MonoBehaviour mb) { Coroutines.Stop(mb); Invokes.Cancel(mb); }
			if (c.live) { c.live = false; Call(c, "OnDisable"); }
		}

		// scenes
		public static void RegisterScene(string name, Action build) => sceneBuilders[name] = build;
		internal static void RequestScene(string name, AsyncOperation op = null) { sceneToLoad = name; sceneOp = op; }
		public static void LoadSceneNow(string name) {
			if (!sceneBuilders.TryGetValue(name, out var build)) { Debug.LogError("Scene '" + name + "' couldn't be loaded because it has not been added to the build settings"); return; }
			var old = activeScene;
			foreach (var g in Roots().Where(g => !g.keep).ToList()) DestroyNow(g);
			if (old.name != null) SceneManager.RaiseUnloaded(old);
			activeScene = new Scene(name);
			BeginDefer();
			try { build(); } finally { EndDefer(); }
			SceneManager.RaiseLoaded(activeScene);
		}
		/// Clears every object and scene, for a fresh start (tests).
		public static void Reset() {
			foreach (var g in Roots().ToList()) DestroyNow(g);
			objects.Clear(); roots.Clear(); components.Clear(); pending.Clear(); toDestroy.Clear(); timedDestroy.Clear();
			sceneToLoad = null; activeScene = default; QuitRequested = false; defer = 0; fixedAccumulator = 0f;
			Coroutines.Clear(); Invokes.Clear(); Time.Reset(); Debug.Clear(); Input.Reset(); Screen.Reset(); Physics2D.queriesHitTriggers = true;
		}
	}
}
