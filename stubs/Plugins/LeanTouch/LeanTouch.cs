// Stand-in for Lean.LeanTouch (Lean Touch asset, static API, not rebuilt): put in the scene by the host, it turns the
// Input state (touches, else mouse button 0) into fingers each frame and raises the finger events: Down when it
// touches, Drag each frame it is held and moved, Tap (if it was a tap) then Up when it lifts. Fingers holds the
// touching fingers; a lifted one stays in it while its Tap and Up are raised.
using System;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;

namespace Lean {
	public class LeanTouch : MonoBehaviour {
		public static List<LeanFinger> Fingers = new List<LeanFinger>();
		public static Action<LeanFinger> OnFingerDown, OnFingerDrag, OnFingerTap, OnFingerUp;
		// Host API: true when a UI element is at that screen point (null: never over the UI).
		public static Func<Vector2, bool> GuiTest;
		static int lastFrame = -1;
		static float lastTapTime = float.NegativeInfinity;
		static Vector2 lastTapPosition;
		static int lastTapCount;

		// A tap: released within TapThreshold seconds and TapDistance pixels of where it went down; the next tap counts
		// on (TapCount) when it goes down within TapThreshold seconds of the last tap and near it.
		public float TapThreshold = 0.2f;
		public float TapDistance = 10f;

		void Update() {
			if (lastFrame == Time.frameCount) return;
			lastFrame = Time.frameCount;
			Fingers.RemoveAll(f => !f.Set);
			foreach (var f in Fingers) {
				f.Began = false;
				f.LastScreenPosition = f.ScreenPosition;
				f.Age += Time.unscaledDeltaTime;
			}
			var seen = new List<LeanFinger>();
			if (Input.touchCount > 0)
				for (int i = 0; i < Input.touchCount; i++) {
					var t = Input.GetTouch(i);
					seen.Add(Track(t.fingerId, t.position, t.phase != TouchPhase.Ended && t.phase != TouchPhase.Canceled));
				}
			else if (Input.GetMouseButton(0) || Input.GetMouseButtonDown(0))
				seen.Add(Track(-1, Input.mousePosition, Input.GetMouseButton(0)));
			foreach (var f in Fingers) if (!seen.Contains(f)) f.Set = false;

			foreach (var f in Fingers.ToList()) {
				if (f.Began) OnFingerDown?.Invoke(f);
				if (f.Set && !f.Began && f.ScreenDelta != Vector2.zero) OnFingerDrag?.Invoke(f);
				if (f.Set) continue;
				f.Tap = f.Age <= TapThreshold && (f.ScreenPosition - f.StartScreenPosition).magnitude <= TapDistance;
				if (f.Tap) {
					bool again = f.DownTime - lastTapTime <= TapThreshold && (f.ScreenPosition - lastTapPosition).magnitude <= TapDistance;
					f.TapCount = lastTapCount = again ? lastTapCount + 1 : 1;
					lastTapTime = Time.unscaledTime;
					lastTapPosition = f.ScreenPosition;
					OnFingerTap?.Invoke(f);
				}
				OnFingerUp?.Invoke(f);
			}
			Fingers.RemoveAll(f => !f.Set);
		}

		LeanFinger Track(int index, Vector2 position, bool held) {
			var f = Fingers.FirstOrDefault(x => x.Index == index);
			if (f == null) {
				f = new LeanFinger { Index = index, Began = true, DownTime = Time.unscaledTime, StartScreenPosition = position, LastScreenPosition = position };
				Fingers.Add(f);
			}
			f.ScreenPosition = position;
			f.Set = held;
			return f;
		}
	}
}
