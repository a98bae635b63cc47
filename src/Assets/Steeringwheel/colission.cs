/*
 * Holds 1 in the static isColl while this object collides and 0 after a collision exits.
 */
using UnityEngine;

// Переднее колесо (звук мотора)
public class colission : MonoBehaviour {
	public static int isColl;

	void OnCollisionEnter2D (Collision2D coll) {
		isColl = 1;
	}
	void OnCollisionStay2D (Collision2D coll) {
		isColl = 1;
	}
	void OnCollisionExit2D (Collision2D coll) {
		isColl = 0;
	}
}
