// Stand-in for Lean.LeanFinger (Lean Touch asset, not rebuilt): one finger (touch or mouse button 0) tracked by LeanTouch.
using UnityEngine;

namespace Lean {
	public class LeanFinger {
		public int Index;
		public float Age;
		public bool Tap;
		public int TapCount;
		public Vector2 StartScreenPosition, LastScreenPosition, ScreenPosition;
		internal bool Set, Began;
		internal float DownTime;

		public Vector2 ScreenDelta => ScreenPosition - LastScreenPosition;
		// Unity asks the EventSystem whether a UI element is under the finger; here the host answers (LeanTouch.GuiTest).
		public bool IsOverGui => LeanTouch.GuiTest != null && LeanTouch.GuiTest(ScreenPosition);
	}
}
