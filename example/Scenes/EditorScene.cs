// The host's "editor" scene: the objects, scripts, children and names the scripts expect (what the scene file holds in Unity).
using UnityEngine;

public static class EditorScene {
	public static void Build() {
	}
}
