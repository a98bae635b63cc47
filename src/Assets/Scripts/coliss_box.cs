using UnityEngine;

// On the rubber-band rectangle "sel_box" (Draw_my.beganBoxSel): objects entering it are selected,
// objects leaving it are let go, by Draw_my.select_object_box / cancel_object_box.
public class coliss_box : MonoBehaviour {
	Draw_my draw;

	void Awake () {
		draw = FindObjectOfType<Draw_my> ();
	}
	void OnTriggerEnter2D (Collider2D other) {
		draw.select_object_box (other.gameObject);
	}
	void OnTriggerExit2D (Collider2D other) {
		draw.cancel_object_box (other.gameObject);
	}
}
