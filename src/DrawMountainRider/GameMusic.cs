using UnityEngine;

// The game's music: three AudioSources ([0] ambient, [1] level jingle, [2] menu music) kept from scene to scene in GB.music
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
