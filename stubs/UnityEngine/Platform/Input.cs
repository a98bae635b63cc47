// Stand-in for UnityEngine.Input, KeyCode and Touch (Unity engine, not rebuilt): input state set by the host;
// Down/Up edges last one frame (Engine.Frame calls EndFrame).
using System;
using System.Collections.Generic;
using System.Linq;

namespace UnityEngine {
	public enum KeyCode {
		None = 0, Backspace = 8, Tab = 9, Clear = 12, Return = 13, Pause = 19, Escape = 27, Space = 32,
		Alpha0 = 48, Alpha1, Alpha2, Alpha3, Alpha4, Alpha5, Alpha6, Alpha7, Alpha8, Alpha9,
		A = 97, B, C, D, E, F, G, H, I, J, K, L, M, N, O, P, Q, R, S, T, U, V, W, X, Y, Z,
		Delete = 127,
		Keypad0 = 256, Keypad1, Keypad2, Keypad3, Keypad4, Keypad5, Keypad6, Keypad7, Keypad8, Keypad9, KeypadEnter = 271,
		UpArrow = 273, DownArrow, RightArrow, LeftArrow, Insert, Home, End, PageUp, PageDown,
		F1 = 282, F2, F3, F4, F5, F6, F7, F8, F9, F10, F11, F12,
		RightShift = 303, LeftShift, RightControl, LeftControl, RightAlt, LeftAlt,
		Mouse0 = 323, Mouse1, Mouse2,
	}

	public enum TouchPhase { Began, Moved, Stationary, Ended, Canceled }

	public struct Touch {
		public int fingerId { get; set; }
		public Vector2 position { get; set; }
		public Vector2 deltaPosition { get; set; }
		public TouchPhase phase { get; set; }
	}

	public static class Input {
		/// <summary>
		/// held, down and up change only through the host's SetKey, SetMouseButton, Reset and
		/// EndFrame calls, while Unity fills them from the real keyboard and mouse.
		/// </summary>
		static readonly HashSet<KeyCode> held = new HashSet<KeyCode>(), down = new HashSet<KeyCode>(), up = new HashSet<KeyCode>();
		static readonly Dictionary<string, KeyCode> names = Enum.GetValues(typeof(KeyCode)).Cast<KeyCode>().ToDictionary(UnityName);
		static Touch[] touchList = new Touch[0];

		static string UnityName(KeyCode k) {
			string s = k.ToString();
			if (k >= KeyCode.Alpha0 && k <= KeyCode.Alpha9) return s.Substring(5);
			if (k >= KeyCode.Keypad0 && k <= KeyCode.Keypad9) return "[" + s.Substring(6) + "]";
			if (k >= KeyCode.Mouse0 && k <= KeyCode.Mouse2) return "mouse " + s.Substring(5);
			switch (k) {
				case KeyCode.UpArrow: case KeyCode.DownArrow: case KeyCode.RightArrow: case KeyCode.LeftArrow: return s.Substring(0, s.Length - 5).ToLowerInvariant();
				case KeyCode.KeypadEnter: return "enter";
				case KeyCode.PageUp: return "page up";
				case KeyCode.PageDown: return "page down";
				case KeyCode.RightControl: return "right ctrl";
				case KeyCode.LeftControl: return "left ctrl";
			}
			if (s.StartsWith("Left") || s.StartsWith("Right")) return s.StartsWith("Left") ? "left " + s.Substring(4).ToLowerInvariant() : "right " + s.Substring(5).ToLowerInvariant();
			return s.ToLowerInvariant();
		}
		static KeyCode Key(string name) {
			if (name != null && names.TryGetValue(name, out var k)) return k;
			throw new ArgumentException("Input Key named: " + name + " is unknown");
		}

		/// <summary>
		/// Holds the last value given to SetMousePosition, zero at start and after Reset, where
		/// Unity follows the real pointer.
		/// </summary>
		public static Vector3 mousePosition { get; private set; }
		public static bool GetMouseButton(int button) => GetKey(KeyCode.Mouse0 + button);
		public static bool GetMouseButtonDown(int button) => GetKeyDown(KeyCode.Mouse0 + button);
		public static bool GetMouseButtonUp(int button) => GetKeyUp(KeyCode.Mouse0 + button);
		public static bool GetKey(KeyCode key) => held.Contains(key);
		public static bool GetKeyDown(KeyCode key) => down.Contains(key);
		public static bool GetKeyUp(KeyCode key) => up.Contains(key);
		public static bool GetKey(string name) => GetKey(Key(name));
		public static bool GetKeyDown(string name) => GetKeyDown(Key(name));
		public static bool anyKey => held.Count > 0;
		/// <summary>
		/// touchList is only ever set to an empty array here, so touchCount is always 0, whereas
		/// Unity counts the device's touches.
		/// </summary>
		public static int touchCount => touchList.Length;
		public static Touch GetTouch(int index) => touchList[index];

		// host API
		public static void SetKey(KeyCode key, bool isDown) {
			if (isDown && held.Add(key)) down.Add(key);
			else if (!isDown && held.Remove(key)) up.Add(key);
		}
		// Unity's key name ("left shift", "space", "a") or the KeyCode name ("LeftShift").
		public static void SetKey(string name, bool isDown) =>
			SetKey(names.TryGetValue(name, out var k) ? k : (KeyCode)Enum.Parse(typeof(KeyCode), name, true), isDown);
		public static void SetMouseButton(int button, bool isDown) => SetKey(KeyCode.Mouse0 + button, isDown);
		public static void SetMousePosition(Vector3 position) => mousePosition = position;
		public static void ClearTouches() => touchList = new Touch[0];
		public static void Reset() {
			held.Clear(); down.Clear(); up.Clear();
			mousePosition = Vector3.zero;
			ClearTouches();
		}

		internal static void EndFrame() {
			down.Clear(); up.Clear();
			touchList = touchList.Where(t => t.phase != TouchPhase.Ended && t.phase != TouchPhase.Canceled)
				.Select(t => { t.phase = TouchPhase.Stationary; t.deltaPosition = Vector2.zero; return t; }).ToArray();
		}
	}
}
