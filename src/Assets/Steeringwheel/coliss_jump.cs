/*
 * Sets the shared static isGrounded while this object touches something and clears it on any
 * collision exit.
 */
using UnityEngine;

// Переднее колесо (прыжок)
public class coliss_jump : MonoBehaviour {
	public static bool isGrounded;

	void OnCollisionEnter2D (Collision2D coll) {
		isGrounded = true;
	}
	void OnCollisionStay2D (Collision2D coll) {
		isGrounded = true;
	}
	void OnCollisionExit2D (Collision2D coll) {
		isGrounded = false;
	}
}
