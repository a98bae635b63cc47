/*
 * Forwards each 2D trigger enter and exit to the Draw_my found in Awake, passing the other object.
 */
using UnityEngine;

// Рамка выделения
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
