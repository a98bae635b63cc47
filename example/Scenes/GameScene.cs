// The host's "game" scene: the objects, scripts, children and names the scripts expect (what the scene file holds in Unity).
using UnityEngine;

public static class GameScene {
	public static void Build() {
	}
}
