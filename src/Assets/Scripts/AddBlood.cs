/*
 * Reacts to 2D hits on a body part. If the other body has a RageSpline whose tr_kill is 1 to 3,
 * the first such hit can tell the player object to switch this part off (name+"_off"), pin this
 * body to the other one, or do both. The part named tors_b never does either. Blood is spawned at
 * each contact point, join.upal is set and the blood sound is sent. Fast impacts do the same
 * separately.
 */
using UnityEngine;

public class AddBlood : MonoBehaviour {
	public GameObject blood;
	public float Sensitivity; // The force needed to spawn a blood
	public GameObject player;
	/// <summary>
	/// Starts at 0 and becomes 1 after the first lethal hit, so that branch runs at most once for
	/// each component.
	/// </summary>
	private int act_kill;
	void OnCollisionEnter2D (Collision2D coll) {
		if (coll!=null && (coll.transform.GetComponent<RageSpline>() && coll.transform.GetComponent<RageSpline>().tr_kill>0 & act_kill==0 & coll.transform.GetComponent<RageSpline>().tr_kill!=4)) {
			if ((coll.transform.GetComponent<RageSpline>().tr_kill==1 | coll.transform.GetComponent<RageSpline>().tr_kill==3) && (name!="tors_b")) {
				player.SendMessage(name+"_off");
				act_kill=1;
				print("kkkk1 "+act_kill);
			}
			if ((coll.transform.GetComponent<RageSpline>().tr_kill==2 | coll.transform.GetComponent<RageSpline>().tr_kill==3) && (name!="tors_b")) {
				FixedJoint2D fxd = transform.gameObject.AddComponent<FixedJoint2D>();
				fxd.connectedBody = coll.rigidbody;
				act_kill=1;
				// Setting tr_kill to 4 excludes this spline in the check above, so no other part
				// can also be pinned to it.
				coll.transform.GetComponent<RageSpline>().tr_kill=4;
				print("kkkk2 "+act_kill);
			}
			foreach (ContactPoint2D contact in coll.contacts) {
				if (GB.blood_off==0) {
					Vector2 pos=contact.point;
					Instantiate(blood,new Vector3(pos.x,pos.y,0f),blood.transform.localRotation);

				}
				join.upal=true;
				if (GB.sound_off==0) {
					player.SendMessage("blood_sound");
				}
			}
				
		}
		// This check is separate from the block above, so a fast lethal hit spawns blood and sound
		// twice per contact.
		if (coll.relativeVelocity.magnitude > Sensitivity) {
			foreach (ContactPoint2D contact in coll.contacts) {
				if (GB.blood_off==0) {
					Vector2 pos=contact.point;
					Instantiate(blood,new Vector3(pos.x,pos.y,0f),blood.transform.localRotation);

				}
				join.upal=true;
				if (GB.sound_off==0) {
					player.SendMessage("blood_sound");
				}	
			}
	
		}

		if (name=="head" & GB.rot_gr==1) { join.upal=true;}

	}
}
