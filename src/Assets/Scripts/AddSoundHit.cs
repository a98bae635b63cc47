/*
 * Plays impact sounds from the hinge joint's reaction force, using the larger absolute axis of
 * that force.
 */
using UnityEngine;

public class AddSoundHit : MonoBehaviour {
	public float Sensitivity; 
	public GameObject player;
	public HingeJoint2D hj;

	void OnJointBreak2D(Joint2D brokenJoint) {
		brokenJoint.tag="pl_dead";
		player.SendMessage("hit_bmx_sound",1f);
	}

	void OnCollisionEnter2D (Collision2D coll) {
			if (hj) {
			Vector2 force=new Vector2(Mathf.Abs(hj.reactionForce.x),Mathf.Abs(hj.reactionForce.y));
			float value=force.y;
			if (force.x>force.y) {
				value=force.x;
			}
				// For a force of (12000, -20000), value is 20000 and the wheel volume is 0.67. A
				// value of exactly 30000 plays neither sound.
				if (value>10000f & value<30000f) {
					player.SendMessage("hit_wheel_sound",value/30000f);
				}
				if (value>30000f) {
					player.SendMessage("hit_bmx_sound",value/60000f);
				}
		}
	}
}
