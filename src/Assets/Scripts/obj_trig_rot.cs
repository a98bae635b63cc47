/*
 * Each physics step moves and turns its Rigidbody2D by the set speeds, and does nothing without
 * one.
 */
using UnityEngine;

// От переключателя, поворот x100 град/с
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
		// rotationSpeed is scaled by 100, so 1 turns 100 degrees per second, or 2 degrees per 0.02
		// s step.
		if (rotationSpeed != 0) rb.MoveRotation (rb.rotation + 100f * rotationSpeed * Time.fixedDeltaTime);
		if (move != Vector2.zero) rb.MovePosition (rb.position + move * Time.fixedDeltaTime);
	}
}
