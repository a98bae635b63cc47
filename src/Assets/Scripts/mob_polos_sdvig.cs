using UnityEngine;

public class mob_polos_sdvig : MonoBehaviour {

	// Use this for initialization
	void Awake () {
		// A pivot y of -0.1 sits a tenth of the rect's height below its bottom edge.
		GetComponent<RectTransform> ().pivot=new Vector2(0.5f,-0.1f);
	}
	
	// Update is called once per frame
	void Update () {
	
	}
}
