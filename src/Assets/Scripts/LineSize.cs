using UnityEngine;

public class LineSize : MonoBehaviour {

	// Use this for initialization
	void Start () {
	
	}
	
	// Update is called once per frame
	void Update () {
		LineRenderer line = gameObject.GetComponent<LineRenderer>();
		line.widthMultiplier=GB.line_scale;
		line.startWidth=GB.line_scale;
		line.endWidth=GB.line_scale;
		// Tiling shrinks as the line widens: line_scale 0.5 gives 5/(0.5*10) = 1.
		line.sharedMaterial.mainTextureScale=new Vector2(5f/(GB.line_scale*10),1f);
	}
}
