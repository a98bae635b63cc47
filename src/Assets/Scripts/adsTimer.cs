using UnityEngine;

public class adsTimer : MonoBehaviour {

	// Use this for initialization
	void Start () {
	
	}
	
	// Update is called once per frame
	void Update () {
		if (GBgame.ads_timer==0) {
			GBgame.ads_add++;

			if (GBgame.ads_add==18000) {
				GBgame.ads_add=0;
				GBgame.ads_timer=1;
			}
		}
	
	}
}
