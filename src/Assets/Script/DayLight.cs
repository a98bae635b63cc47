using UnityEngine;

// On the camera: the time of day (0..1 of 24 h) that the level's light (SetLight) or a weather trigger (SetTime) sets;
// it runs on at GB.speed_time (0 = stands still; 1 = a minute of the day a second).
public class DayLight : MonoBehaviour {
	public float time;

	public void SetTime (float t) {
		time = t;
	}

	public void SetLight (float l) {
		time = l;
	}

	void Update () {
		time = Mathf.Repeat (time + GB.speed_time * Time.deltaTime / 1440f, 1f);
	}
}
