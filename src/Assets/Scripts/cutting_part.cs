/*
 * Each frame this watches the x reaction force on its HingeJoint2D and breaks the part off once
 * that force passes Force while the hinge is enabled. Force is then raised very high so the break
 * does not keep triggering. Most parts drop a fixed joint, show blood objects and hand the nearest
 * parent skinned mesh to chopScript.chopRagDoll. The named arm and leg parts only disable their
 * hinge.
 */
using UnityEngine;





public class cutting_part : MonoBehaviour {
	public GameObject Hel;
	public float Force;
	HingeJoint2D hj;

	SkinnedMeshRenderer sprMesh;
	bool find_ok;
	// Use this for initialization
	void Start () {
		hj = GetComponent<HingeJoint2D>();

	}
	void Cutter(string mesh,string obj1, string fix)
	{
	
	}
	// Update is called once per frame
	void Update () {
		// hj comes from Start, so this object needs a HingeJoint2D.
		if ((hj.reactionForce.x > Force) && (hj.enabled == true)) {
			Force = 10000000;

			FixedJoint2D[] arr_fix = transform.GetComponentsInChildren<FixedJoint2D> ();
			if (arr_fix.Length > 0) {
					Destroy (arr_fix [0]);
			}

			if (this.name == "tors_a") {
					// The torso also sets the shared join.upal flag and removes six child spring
					// joints by index, so it needs at least six.
					join.upal = true;
					SpringJoint2D[] spJoint2d = transform.GetComponentsInChildren<SpringJoint2D> ();
					Destroy (spJoint2d [0]);
					Destroy (spJoint2d [1]);
					Destroy (spJoint2d [2]);
					Destroy (spJoint2d [3]);
					Destroy (spJoint2d [4]);
					Destroy (spJoint2d [5]);
				}

				if(!this.name.Contains("arm_r_a")&&!this.name.Contains("arm_l_a")&&!this.name.Contains("l_leg_a")){
				foreach(SkinnedMeshRenderer cur in GetComponentsInParent<SkinnedMeshRenderer>())
				{
					print("find "+cur.name);
					// find_ok keeps only the first renderer found, the one nearest this object.
					if(!find_ok)
					{
						print(cur.name);
						find_ok = true;
						sprMesh = cur;
					}
				}

					Transform[]  parents = GetComponentsInParent<Transform>();

					// GetComponentsInParent lists this transform first, so parents[1] is the
					// direct parent; inactive blood objects are included.
					BloodCollision[] blood = parents[1].transform.GetComponentsInChildren<BloodCollision>(true);
					if (blood.Length > 0 && blood[0])
					{
						print("bbbb 1 "+blood[0].gameObject.name);
						blood [0].gameObject.SetActive (true);

					}

					if (blood.Length > 1) {
						print ("bbbb 2 " + blood [1].gameObject.name);
						blood [1].gameObject.SetActive (true);

					}

					foreach (SkinnedMeshRenderer c in transform.GetComponentsInChildren<SkinnedMeshRenderer> ()) {
					print("find 2 "+c.name);
				}

					sprMesh.gameObject.GetComponent<Anima2D.SpriteMeshInstance> ().enabled = false;

					chopScript.chopRagDoll (sprMesh.gameObject,this.gameObject,0.5f);
				}else{
					
					// A disabled hinge also stops the break check from running again.
					hj.enabled = false;
                }
		}
	}
}
