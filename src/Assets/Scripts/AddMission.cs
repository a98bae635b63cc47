using UnityEngine;

public class AddMission : MonoBehaviour {
	public GameObject TimeMission;
	public GameObject NMission;

	public void SelectTipMission(int tip)  {
		print ("Tip "+tip);
		if (tip==0) {
			TimeMission.SetActive(true);
			NMission.SetActive(false);
		} else {
			NMission.SetActive(true);
			TimeMission.SetActive(false);
		}
	}

	// Use this for initialization
	void Start () {
	
	}

	// Update is called once per frame
	void Update () {
	
	}
}
