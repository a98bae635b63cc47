// The host's prefabs for the game scene's Resources paths.
using UnityEngine;

public static class GamePrefabs {
	public static void Register() {
	}
}
