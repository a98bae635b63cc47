// The host's "menu" scene: the objects, scripts, children and names the scripts expect (what the scene file holds in Unity).
using UnityEngine;

public static class MenuScene {
	public static void Build() {
	}

	/// Goes from the menu to the editor the way the menu's own handlers do (Create, or an own level's tile).
	public static void GoEditor(string level) {
	}

	/// Goes from the menu to the game the way the menu's own handlers do (a story level's Play).
	public static void GoGame(string level) {
	}
}
