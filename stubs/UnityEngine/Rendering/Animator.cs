// Stand-in for UnityEngine.Animator (Unity engine, not rebuilt): remembers the state played on each layer and runs
// its normalized time; the states (names, layers, speeds, lengths) and their clips' animation events are the ones the host
// defines, as the scene's animator controller would. As in Unity, a state played takes effect at the animator's next update,
// and an event is sent to the animator's object when the state's normalized time passes it. Nothing is animated.
using System;
using System.Collections.Generic;

namespace UnityEngine {
	public struct AnimatorStateInfo {
		internal string name;
		public float speed { get; internal set; }
		public float length { get; internal set; }
		public float normalizedTime { get; internal set; }
		public bool IsName(string name) => this.name == name;
	}

	public class Animator : Behaviour {
		List<AnimatorStateInfo> states = new List<AnimatorStateInfo>();
		List<int> stateLayers = new List<int>();
		AnimatorStateInfo[] current = new AnimatorStateInfo[0];
		bool[] played = new bool[0];
		AnimatorStateInfo?[] next = new AnimatorStateInfo?[0];
		List<(string state, float time, string method)> events = new List<(string, float, string)>();
		public float speed { get; set; } = 1f;

		// host API: a state of the controller; the first one defined on a layer is that layer's default state.
		public void DefineState(string name, int layer = 0, float speed = 1f, float length = 1f) {
			states.Add(new AnimatorStateInfo { name = name, speed = speed, length = length });
			stateLayers.Add(layer);
		}
		// host API: an animation event of the state's clip: the method, sent when the state's normalized time passes this time.
		public void DefineEvent(string state, float normalizedTime, string method) => events.Add((state, normalizedTime, method));

		public void Play(string stateName) => Play(stateName, -1, float.NegativeInfinity);
		public void Play(string stateName, int layer) => Play(stateName, layer, float.NegativeInfinity);
		public void Play(string stateName, int layer, float normalizedTime) {
			var state = new AnimatorStateInfo { name = stateName, speed = 1f, length = 1f };
			if (states.Count > 0) {
				int i = states.FindIndex(s => s.name == stateName);
				while (i >= 0 && layer >= 0 && stateLayers[i] != layer) i = states.FindIndex(i + 1, s => s.name == stateName);
				if (i < 0) { Debug.LogWarning("Animator.GotoState: State could not be found"); return; }
				state = states[i];
				layer = stateLayers[i];
			}
			if (layer < 0) layer = 0;
			if (layer >= current.Length) { Array.Resize(ref current, layer + 1); Array.Resize(ref played, layer + 1); Array.Resize(ref next, layer + 1); }
			bool same = played[layer] && current[layer].name == stateName;
			state.normalizedTime = !float.IsNegativeInfinity(normalizedTime) ? normalizedTime : same ? current[layer].normalizedTime : 0f;
			next[layer] = state;
		}

		public AnimatorStateInfo GetCurrentAnimatorStateInfo(int layerIndex) {
			if (layerIndex < played.Length && played[layerIndex]) return current[layerIndex];
			int i = stateLayers.IndexOf(layerIndex);
			return i >= 0 ? states[i] : new AnimatorStateInfo { name = "", speed = 1f, length = 1f };
		}

		void Update() {
			for (int l = 0; l < current.Length; l++)
				if (next[l] is AnimatorStateInfo s) { current[l] = s; played[l] = true; next[l] = null; }
				else if (played[l] && current[l].length > 0f) {
					float from = current[l].normalizedTime;
					current[l].normalizedTime += Time.deltaTime * speed * current[l].speed / current[l].length;
					foreach (var e in events)
						if (e.state == current[l].name && from < e.time && e.time <= current[l].normalizedTime) SendMessage(e.method);
				}
		}
	}
}
