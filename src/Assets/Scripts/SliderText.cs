/*
 * Lets two sliders edit the text alignment and size of every RageSpline in Draw_my.object_sel.
 * Start hides SelectLayer and routes both sliders' changes to ValueChangeCheck, which applies the
 * values to each selected object's child TextMesh, stores them on the spline and refreshes the
 * labels. show_textwww opens the panel and pulls values from the selection under the load flag.
 */
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.EventSystems;


public class SliderText: MonoBehaviour {

    public GameObject SelectLayer;

    public Slider ALIGNMENT;
    public Slider SIZE;
    public Toggle ENABLE;

	private bool load = false;
	private Text[] text_ALIGNMENT;
	private Text[] text_SIZE;

	// Use this for initialization
	void Start () {	
		SelectLayer.SetActive(false);

		ALIGNMENT.onValueChanged.AddListener(delegate {
			ValueChangeCheck();
		});

		text_ALIGNMENT = ALIGNMENT.transform.GetComponentsInChildren<Text>(true);
		UpdateChangeText();


		SIZE.onValueChanged.AddListener(delegate {
			ValueChangeCheck();
		});

		text_SIZE = SIZE.transform.GetComponentsInChildren<Text>(true);
		text_SIZE[0].text = ((SIZE.value)).ToString("#0");

	}


void show_textwww() {
	SelectLayer.SetActive(true);
	LoadChangeText();
}

void hide_physicwww() {
	SelectLayer.SetActive(false);	
}


public void LoadChangeText ()
{
	// Setting the slider values below fires onValueChanged; the load flag stops ValueChangeCheck
	// from writing them back to the selection.
	load=true;
	// With several objects selected, the sliders end up showing the last one's values.
	foreach (RageSpline rs in Draw_my.object_sel) {
		ALIGNMENT.value =rs.text_alignment;
		SIZE.value = rs.text_size;

		UpdateChangeText();

	}

	text_SIZE = SIZE.transform.GetComponentsInChildren<Text>(true);
	text_SIZE[0].text = ((SIZE.value)).ToString("#0");
	load=false;
}


void UpdateChangeText ()
{

		// The value is truncated to int; only 0, 1 and 2 get a label, and any other value leaves
		// the text as it was.
		if((int)ALIGNMENT.value==0)text_ALIGNMENT[0].text = "Left";
		else if((int)ALIGNMENT.value==1)text_ALIGNMENT[0].text = "Center";
		else if((int)ALIGNMENT.value==2)text_ALIGNMENT[0].text = "Right";
    }



public void ValueChangeCheck()
{
    if(Draw_my.object_sel.Count>0 && load==false) {

	foreach (RageSpline rs in Draw_my.object_sel) {

		if((int)ALIGNMENT.value==0)rs.gameObject.GetComponentInChildren<TextMesh> ().alignment = TextAlignment.Left;
		if((int)ALIGNMENT.value==1)rs.gameObject.GetComponentInChildren<TextMesh> ().alignment = TextAlignment.Center;
		if((int)ALIGNMENT.value==2)rs.gameObject.GetComponentInChildren<TextMesh> ().alignment = TextAlignment.Right;
		// Font size is twice the slider value; a slider value of 12 gives a fontSize of 24.
		rs.gameObject.GetComponentInChildren<TextMesh>().fontSize = (int)(SIZE.value*2);
		rs.text_alignment = (int)ALIGNMENT.value;
		rs.text_size = (int)SIZE.value;

		print (rs.gameObject.GetComponentInChildren<TextMesh>().GetComponent<Renderer>().bounds.size.x);

	}
	}
		text_ALIGNMENT = ALIGNMENT.transform.GetComponentsInChildren<Text>(true);
		// For values 0 to 2, UpdateChangeText below replaces this number with Left, Center or
		// Right.
		text_ALIGNMENT[0].text = ((ALIGNMENT.value)).ToString("#0");
		text_SIZE = SIZE.transform.GetComponentsInChildren<Text>(true);
		text_SIZE[0].text = ((SIZE.value)).ToString("#0");
		UpdateChangeText();

}

}
