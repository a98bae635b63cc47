using UnityEngine;

// On the front wheel: isGrounded while the wheel touches something (hel_contr.JumpF)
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
