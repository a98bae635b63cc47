using System.Collections;
using UnityEngine;

// On menu buttons and level tiles: "Shake" wobbles the element about z for a moment (also while the game is paused),
// then sets it straight again
public class ButtonShake : MonoBehaviour {

	IEnumerator Shake () {
		for (float t = 0; t < 0.3f; t += Time.unscaledDeltaTime) {
			transform.localEulerAngles = new Vector3 (0, 0, 8f * Mathf.Sin (t * 40f) * (1 - t / 0.3f));
			yield return null;
		}
		transform.localEulerAngles = Vector3.zero;
	}
}
