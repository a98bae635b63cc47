using UnityEngine;

// On the player root: has the rider fallen off (upal), is the torso cut (tors), camera target (centr)
public class join : MonoBehaviour {
	public static bool upal;
	public static bool tors;
	public GameObject centr;

	void Awake () {
		upal = false;
		tors = false;
	}
}
