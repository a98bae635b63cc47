using UnityEngine;

// Added by TriggerAct: turns and moves the object's Rigidbody2D every physics step.
// rotationSpeed: x100 degrees a second (as TriggerAct's hinge motor), moveSpeed_x/y: units a second,
// relative: move along the object's own axes.
public class obj_trig_rot : MonoBehaviour {
	public float rotationSpeed;
	public float moveSpeed_x;
	public float moveSpeed_y;
	public bool relative;

	void FixedUpdate () {
		Rigidbody2D rb = GetComponent<Rigidbody2D> ();
		if (!rb) return;
		Vector2 move = new Vector2 (moveSpeed_x, moveSpeed_y);
		if (relative) move = transform.TransformDirection (move);
		if (rotationSpeed != 0) rb.MoveRotation (rb.rotation + 100f * rotationSpeed * Time.fixedDeltaTime);
		if (move != Vector2.zero) rb.MovePosition (rb.position + move * Time.fixedDeltaTime);
	}
}
