/*
 * Keeps a time of day in 0..1 that advances every frame by GB.speed_time, scaled by 1/1440, and
 * wraps past 1 back to 0.
 */
using UnityEngine;

// Время суток (0..1 = 24 ч)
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
