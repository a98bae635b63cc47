// The host's prefabs for the menu scene's Resources paths: the loading canvas, the level list's page and tile, the
// on-screen keyboard's keys.
using UnityEngine;
using UnityEngine.UI;

public static class MenuPrefabs {
	public static void Register() {
		Resources.RegisterPrefab("Sprites/CanvasLoading", () => {
			var can = Build.UI("CanvasLoading", null);
			var loading = Build.UI("Loading", can.transform, typeof(CanvasGroup), typeof(Image));
			var f = loading.AddComponent<fade>();
			f.Can = can;
			f.wh = Build.UI("wh", loading.transform, typeof(Image));
			f.load_text = Build.Text("load_text", loading.transform, "LOADING...");
			return can;
		});
		Resources.RegisterPrefab("Sprites/LevelStr", () => Build.UI("LevelStr", null));
		// Tile: Text [0] name, [1] author, [2] percent; RawImage [0] picture, [1] rating (2 Texts), [2] missions left,
		// [3] video; Image [0] itself, [1] lock overlay (CanvasGroup), [2] lock icon.
		Resources.RegisterPrefab("Sprites/LevelSelect", () => {
			var tile = Build.UI("LevelSelect", null, typeof(Image), typeof(Button));
			tile.GetComponent<Button>().targetGraphic = tile.GetComponent<Image>();
			Build.UI("Picture", tile.transform, typeof(RawImage));
			Build.Text("Name", tile.transform);
			Build.Text("Author", tile.transform);
			Build.Text("Percent", tile.transform);
			var rate = Build.UI("Rating", tile.transform, typeof(RawImage));
			Build.Text("Rate", rate.transform);
			Build.Text("Votes", rate.transform);
			foreach (var badge in new[] { rate, Build.UI("MissionsLeft", tile.transform, typeof(RawImage)), Build.UI("Video", tile.transform, typeof(RawImage)) }) badge.SetActive(false);
			var lockOverlay = Build.UI("Lock", tile.transform, typeof(Image), typeof(CanvasGroup));
			Build.UI("LockIcon", lockOverlay.transform, typeof(Image));
			lockOverlay.SetActive(false);
			return tile;
		});
		foreach (var key in new[] { "ButtonKey", "ButtonKey2", "ButtonKey3", "ButtonKey4" })
			Resources.RegisterPrefab("Sprites/" + key, () => Build.Button(key, null).gameObject);
	}
}
