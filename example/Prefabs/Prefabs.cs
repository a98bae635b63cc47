// The host's prefabs: what the game's prefab files under Resources hold, registered for the paths the scripts load.
public static class Prefabs {
	public static void Register() {
		MenuPrefabs.Register();
		EditorPrefabs.Register();
		GamePrefabs.Register();
	}
}
