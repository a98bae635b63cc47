/*
 * Keeps one music object across scenes: the first stores its AudioSources in GB.music, and later
 * copies destroy themselves.
 */
using UnityEngine;

// Музыка: 0 фон, 1 уровень, 2 меню
public class GameMusic : MonoBehaviour {

	void Awake () {
		if (GB.music != null && GB.music.Length > 0 && GB.music [0] != null) {
			Destroy (gameObject);
			return;
		}
		GB.music = GetComponents<AudioSource> ();
		DontDestroyOnLoad (gameObject);
	}
}
