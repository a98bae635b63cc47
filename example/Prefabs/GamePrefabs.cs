// The host's prefabs for the game scene's Resources paths.
using UnityEngine;
using UnityEngine.UI;
using B = Build;

public static class GamePrefabs {
	public static void Register() {
		// A mission row (Game_start.missionLoad): Texts [0] mission, [1] time or progress, [2] coins (inactive, with its
		// Image, last so that a shown coin leaves the done mark at [2]); active Images [0] row, [1] icon, [2] the done mark.
		Resources.RegisterPrefab("Sprites/M", () => {
			var row = B.UI("M", null, typeof(Image));
			B.Text("Text", row.transform);
			B.Text("Time", row.transform);
			B.UI("Icon", row.transform, typeof(Image));
			B.UI("Done", row.transform, typeof(Image)).GetComponent<Image>().enabled = false;
			var coin = B.Text("Coin", row.transform);
			B.UI("Image", coin.transform, typeof(Image)).GetComponent<Image>().enabled = false;
			coin.gameObject.SetActive(false);
			return row;
		});
		// The fixed body a trigger's rotating object hangs on (TriggerAct).
		Resources.RegisterPrefab("Sprites/EmptyRot", () => B.Obj("EmptyRot", (Transform)null, typeof(Rigidbody2D)));
	}
}
