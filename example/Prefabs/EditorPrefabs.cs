// The host's prefabs for the editor scene's Resources paths.
using UnityEngine;

public static class EditorPrefabs {
	public static void Register() {
	}
}
