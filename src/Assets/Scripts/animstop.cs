using UnityEngine;

public class animstop : MonoBehaviour {

	public void AnimStop() {
		print("ssssstop called at: " + Time.deltaTime);

		GetComponent<Animator> ().speed = 0f;
	}
	
	// Update is called once per frame
	void Update () {
	
	}
}
