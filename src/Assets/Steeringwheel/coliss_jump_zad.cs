/*
 * Sets the shared static isGrounded_zad during any collision on this object and clears it whenever
 * one exits.
 */
using UnityEngine;

// Заднее колесо (прыжок)
public class coliss_jump_zad : MonoBehaviour {
	public static bool isGrounded_zad;

	void OnCollisionEnter2D (Collision2D coll) {
		isGrounded_zad = true;
	}
	void OnCollisionStay2D (Collision2D coll) {
		isGrounded_zad = true;
	}
	void OnCollisionExit2D (Collision2D coll) {
		isGrounded_zad = false;
	}
}
