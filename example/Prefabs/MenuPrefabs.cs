// The host's prefabs for the menu scene's Resources paths.
using UnityEngine;

public static class MenuPrefabs {
	public static void Register() {
	}
}
