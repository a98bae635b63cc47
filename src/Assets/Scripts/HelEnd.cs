/*
 * Sets join.upal to true when a 2D collision's relative speed exceeds Sensitivity and has
 * contacts.
 */
using UnityEngine;

public class HelEnd : MonoBehaviour {

	public float Sensitivity;
	public GameObject player;
	

	private void OnCollisionEnter2D (Collision2D coll) {
		if (coll.relativeVelocity.magnitude > Sensitivity) {
			foreach (ContactPoint2D contact in coll.contacts) {
				join.upal = true;	
			}
		}
	}
}
