// Stand-in for UnityEngine.AudioSource, AudioClip, AudioListener and AudioMixerGroup (Unity engine, not rebuilt):
// no sound; a source keeps its settings and whether it plays.
using System;

namespace UnityEngine {
	public enum AudioRolloffMode { Logarithmic, Linear, Custom }

	public sealed class AudioClip : Object {
		AudioClip() { }
		// Placeholder clips (missing art) have no samples.
		public float length { get; internal set; }
	}

	public sealed class AudioSource : Behaviour {
		float vol = 1f, blend;
		[NonSerialized] bool playing;
		public AudioClip clip { get; set; }
		public float volume { get => vol; set => vol = Mathf.Clamp01(value); }
		public float pitch { get; set; } = 1f;
		public bool loop { get; set; }
		public bool playOnAwake { get; set; } = true;
		public float spatialBlend { get => blend; set => blend = Mathf.Clamp01(value); }
		public AudioRolloffMode rolloffMode { get; set; }
		public float maxDistance { get; set; } = 500f;
		public Audio.AudioMixerGroup outputAudioMixerGroup { get; set; }
		public bool isPlaying => playing;

		public void Play() {
			if (!isActiveAndEnabled) { Debug.LogWarning("Can not play a disabled audio source"); return; }
			// isPlaying stays true until Stop or disable, however long the clip is; in Unity a
			// non-looping source stops by itself at the clip's end.
			playing = clip != null;
		}
		public void Stop() => playing = false;
		public void PlayOneShot(AudioClip clip) => PlayOneShot(clip, 1f);
		public void PlayOneShot(AudioClip clip, float volumeScale) {
			if (clip == null) Debug.LogWarning("PlayOneShot was called with a null AudioClip.");
			else if (!isActiveAndEnabled) Debug.LogWarning("Can not play a disabled audio source");
		}
		void OnEnable() { if (playOnAwake && clip != null) playing = true; }
		void OnDisable() => playing = false;
	}

	public static class AudioListener {
		public static bool pause { get; set; }
	}
}

namespace UnityEngine.Audio {
	public class AudioMixerGroup : UnityEngine.Object { }
}
