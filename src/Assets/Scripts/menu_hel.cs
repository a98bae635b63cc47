/*
 * Awake finds zve, both coleso objects, rama and player by name, freezes the position of rama and
 * disables hel_contr on player. Each frame then drives the zve hinge motor at speed and spins both
 * wheels at -400 degrees per second.
 */
using UnityEngine;

public class menu_hel : MonoBehaviour {

	private GameObject zve;
	private GameObject coleso_zad;
	private GameObject coleso_per;
	private GameObject rama;
	private GameObject player;

	public float speed = 500f;

	private void Awake () {
		zve = GameObject.Find ("zve");
		coleso_zad = GameObject.Find ("coleso zad");
		coleso_per = GameObject.Find ("coleso pered");
		rama = GameObject.Find ("rama");
		rama.GetComponent<Rigidbody2D> ().constraints=RigidbodyConstraints2D.FreezePositionX | RigidbodyConstraints2D.FreezePositionY;
		player = GameObject.Find ("player");
		player.GetComponent<hel_contr> ().enabled = false;

	}


	// Update is called once per frame
	void Update () {

		HingeJoint2D hj2d=zve.GetComponent<HingeJoint2D>();

			// JointMotor2D is a struct, so it is copied, changed and assigned back.
			JointMotor2D jm = hj2d.motor;
			jm.motorSpeed = speed;
			hj2d.motor = jm;

		coleso_zad.GetComponent<Rigidbody2D>().angularVelocity = -400f;
		coleso_per.GetComponent<Rigidbody2D>().angularVelocity = -400f;


	}
}
