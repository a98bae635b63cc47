// Stand-in for UnityStandardAssets.CrossPlatformInput.CrossPlatformInputManager (Unity Standard Assets, mobile
// input): virtual buttons and axes that the on-screen controls (here the host) set. Unknown names read as released
// and 0. GetButtonDown is true in the frame after the press, as Unity's virtual buttons.
using System.Collections.Generic;
using UnityEngine;

namespace UnityStandardAssets.CrossPlatformInput {
	public static class CrossPlatformInputManager {
		static readonly Dictionary<string, float> axes = new Dictionary<string, float>();
		static readonly Dictionary<string, int> held = new Dictionary<string, int>();

		public static float GetAxis(string name) => axes.TryGetValue(name, out var v) ? v : 0f;
		public static bool GetButton(string name) => held.ContainsKey(name);
		public static bool GetButtonDown(string name) => held.TryGetValue(name, out var frame) && Time.frameCount - frame == 1;

		public static void SetAxis(string name, float value) => axes[name] = value;
		public static void SetButtonDown(string name) { if (!held.ContainsKey(name)) held[name] = Time.frameCount; }
		public static void SetButtonUp(string name) => held.Remove(name);
	}
}

namespace UnityStandardAssets.CrossPlatformInput {
	// Stand-in for Standard Assets' ButtonHandler: an on-screen button (its pointer events call these) presses the
	// virtual button Name, or sets the virtual axis Name to 1 or 0.
	public class ButtonHandler : MonoBehaviour {
		public string Name;
		public void SetDownState() => CrossPlatformInputManager.SetButtonDown(Name);
		public void SetUpState() => CrossPlatformInputManager.SetButtonUp(Name);
		public void SetAxisPositiveState() => CrossPlatformInputManager.SetAxis(Name, 1f);
		public void SetAxisNeutralState() => CrossPlatformInputManager.SetAxis(Name, 0f);
	}
}
