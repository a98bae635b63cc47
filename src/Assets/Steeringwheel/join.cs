/*
 * Keeps the rider jointed to the bike until the static upal turns true, then detaches once in
 * FixedUpdate and shows UpalScreen unless GB.dead. Awake clears upal and tors and takes hel_contr
 * from the same object, whose parts the other methods use. Those methods raise upal, tear parts
 * loose, pin the feet, freeze the body or mirror frame anchors.
 */
using UnityEngine;

// Крепление гонщика к велосипеду
public class join : MonoBehaviour {
	public static bool upal;
	public static bool tors;
	public GameObject centr;
	public GameObject UpalScreen;
	hel_contr h;
	/// <summary>
	/// Makes the detachment run once, as upal stays true afterwards.
	/// </summary>
	bool connected = true;

	void Awake () {
		upal = false;
		tors = false;
		h = GetComponent<hel_contr> ();
	}

	void FixedUpdate () {
		if (upal && connected) {
			Connect_false ();
			if (UpalScreen && !GB.dead) UpalScreen.SetActive (true);
		}
		// Torso-to-feet gap: feet at (0,0) and (2,0) with tors_a at (1,1) give 1.
		GB.distance_tors = Vector2.Distance (h.tors_a.transform.position, (h.leg_rc.transform.position + h.leg_lc.transform.position) * 0.5f);
	}

	void Connect_false () {
		connected = false;
		// Inactive children are skipped by this search, so their FixedJoint2D stays enabled.
		foreach (FixedJoint2D f in GetComponentsInChildren<FixedJoint2D> ()) f.enabled = false;
		h.bone.GetComponent<HingeJoint2D> ().enabled = false;
		foreach (SpringJoint2D s in h.bone.GetComponents<SpringJoint2D> ()) s.enabled = false;
		if (h.bone.GetComponent<FrictionJoint2D> ()) h.bone.GetComponent<FrictionJoint2D> ().enabled = false;
	}

	// Поза в главном меню
	void player_static () {
		foreach (Rigidbody2D r in GetComponentsInChildren<Rigidbody2D> ()) {
			r.velocity = Vector2.zero;
			r.angularVelocity = 0;
			r.bodyType = RigidbodyType2D.Kinematic;
		}
	}

	void UpalScreen_off () {
		if (UpalScreen) UpalScreen.SetActive (false);
	}

	void EJECT () {
		upal = true;
	}

	// Ноги на педали
	void post_nog () {
		foreach (GameObject leg in new GameObject[] { h.leg_rc, h.leg_lc }) {
			FixedJoint2D f = leg.GetComponent<FixedJoint2D> ();
			// A foot is pinned again only while its hinge is enabled, so a loosened leg stays
			// loose.
			if (f && leg.GetComponent<HingeJoint2D> ().enabled) f.enabled = true;
		}
	}

	void FlipHinge () {
		Rigidbody2D frame = h.rama.GetComponent<Rigidbody2D> ();
		// Negating x twice restores the anchor, so each call swaps sides.
		foreach (AnchoredJoint2D a in GetComponentsInChildren<AnchoredJoint2D> (true))
			if (a.connectedBody == frame) a.connectedAnchor = new Vector2 (-a.connectedAnchor.x, a.connectedAnchor.y);
	}

	// Отрыв части тела
	void Off (string part) {
		// Every object with that exact name, inactive ones included, loses all its joints.
		foreach (Transform t in GetComponentsInChildren<Transform> (true)) {
			if (t.name != part) continue;
			foreach (Joint2D j in t.GetComponents<Joint2D> ()) j.enabled = false;
		}
		upal = true;
		if (part == "head") Camera.main.SendMessage ("DeadShow");
	}
	void head_off () { Off ("head"); }
	void tors_a_off () { Off ("tors_a"); }
	void arm_r_a_off () { Off ("arm_r_a"); }
	void arm_r_b_off () { Off ("arm_r_b"); }
	void arm_r_c_off () { Off ("arm_r_c"); }
	void arm_l_a_off () { Off ("arm_l_a"); }
	void arm_l_b_off () { Off ("arm_l_b"); }
	void arm_l_c_off () { Off ("arm_l_c"); }
	void leg_r_a_off () { Off ("leg_r_a"); }
	void leg_r_b_off () { Off ("leg_r_b"); }
	void leg_r_c_off () { Off ("leg_r_c"); }
	void leg_l_a_off () { Off ("leg_l_a"); }
	void leg_l_b_off () { Off ("leg_l_b"); }
	void leg_l_c_off () { Off ("leg_l_c"); }
}
