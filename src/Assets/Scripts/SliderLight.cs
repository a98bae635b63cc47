/*
 * Edits the selected lights in Draw_my.object_sel through width, height and intensity sliders and
 * point and spot toggles. The intensity slider runs at ten times the SFLight intensity. tip 0
 * marks a point light, centred, and tip 1 a spot light, pivoted on its left edge. load is set
 * while LoadChangeLight fills the controls, so the handlers ignore those changes. The second Image
 * under each toggle marks which type is active.
 */
using UnityEngine;

public class SliderLight : MonoBehaviour
{
	public GameObject SelectLayer;

	public UnityEngine.UI.Toggle POINTLIGHT;

	public UnityEngine.UI.Toggle SPOTLIGHT;

	public UnityEngine.UI.Slider WIDTH;

	public UnityEngine.UI.Slider HEIGHT;

	public UnityEngine.UI.Slider INTENSITY;
	
	/// <summary>
	/// This is true only during LoadChangeLight, so the slider and toggle handlers skip their
	/// writes while it is set.
	/// </summary>
	bool load;

	public Texture2D PointSprite;
	public Texture2D SpotSprite;

	UnityEngine.UI.Text[] text_WIDTH;

	UnityEngine.UI.Text[] text_HEIGHT;

	UnityEngine.UI.Text[] text_INTENSITY;

	/// <summary>
	/// Listeners are added in code, and each slider's label shows its value as a whole number at
	/// once.
	/// </summary>
	void Start()
	{
		SelectLayer.SetActive(false);
		WIDTH.onValueChanged.AddListener(delegate {ValueChangeCheck();});
		text_WIDTH = WIDTH.transform.GetComponentsInChildren<UnityEngine.UI.Text>(true);
		text_WIDTH[0].text = (WIDTH.value).ToString("#0");

		HEIGHT.onValueChanged.AddListener(delegate {ValueChangeCheck();});
		text_HEIGHT = HEIGHT.transform.GetComponentsInChildren<UnityEngine.UI.Text>(true);
		text_HEIGHT[0].text = (HEIGHT.value).ToString("#0");

		INTENSITY.onValueChanged.AddListener(delegate {ValueChangeCheck();});
		text_INTENSITY = INTENSITY.transform.GetComponentsInChildren<UnityEngine.UI.Text>(true);
		text_INTENSITY[0].text = (INTENSITY.value).ToString("#0");

		POINTLIGHT.onValueChanged.AddListener(delegate {ValueChangeCheckPoint();});
		SPOTLIGHT.onValueChanged.AddListener(delegate {ValueChangeCheckSpot();});

	}

	void hide_physic()
	{
		SelectLayer.SetActive(false);
	}

	public void LoadChangeLight()
	{
		load = true;

		foreach( RageSpline item in Draw_my.object_sel )
		{		
			WIDTH.value = item.width;
			HEIGHT.value = item.height;
			// The slider is ten times the stored intensity, so 0.7 shows as 7.
			INTENSITY.value = item.intensity * 10;
				
				// Only items named "s" get their cookie and pivot reset on load; the slider values
				// are read from every item.
				if ( item.name == "s")
				{
					if(item.tip == 0)
					{
						item.gameObject.GetComponent<SFLight>().cookieTexture = PointSprite;
						// A point light is centred on its position.
						item.gameObject.GetComponent<RectTransform>().pivot = new Vector2(0.5f,0.5f);

						POINTLIGHT.GetComponentsInChildren<UnityEngine.UI.Image>()[1].enabled = true;
						SPOTLIGHT.GetComponentsInChildren<UnityEngine.UI.Image>()[1].enabled = false;

					}
					else
					{
						item.gameObject.GetComponent<SFLight>().cookieTexture = SpotSprite;
						// A spot light's pivot is its left edge, so it reaches out from its
						// position.
						item.gameObject.GetComponent<RectTransform>().pivot = new Vector2(0,0.5f);

						SPOTLIGHT.GetComponentsInChildren<UnityEngine.UI.Image>()[1].enabled = true;
						POINTLIGHT.GetComponentsInChildren<UnityEngine.UI.Image>()[1].enabled = false;

					}
				}

				print("POINT tip"+item.tip );
				

		}

		load = false;
	}

	public void ValueChangeCheckPoint()
	{

	if( Draw_my.object_sel.Count > 0 && !load )
	{
			foreach( RageSpline item in Draw_my.object_sel )
			{
						// Every selected item becomes a point light, whatever its name, and gets
						// the point button texture and tip 0.
						item.gameObject.GetComponent<SFLight>().cookieTexture = PointSprite;
						item.gameObject.GetComponent<RectTransform>().pivot = new Vector2(0.5f,0.5f);

		Texture SPR = (Texture)Resources.Load("Sprites/editor/Button_light", typeof(Texture));
		item.gameObject.GetComponent<MeshRenderer>().material.mainTexture = SPR;

					item.tip = 0;
			}
				// If the click turned the toggle off, it is set back on. That fires this handler
				// once more, which finds it on, so the toggle works as a selector, not an on/off
				// switch.
				if(POINTLIGHT.isOn == false)
				{
					POINTLIGHT.isOn = true;
					POINTLIGHT.GetComponentsInChildren<UnityEngine.UI.Image>()[1].enabled = true;
					SPOTLIGHT.GetComponentsInChildren<UnityEngine.UI.Image>()[1].enabled = false;

				}
				print("POINT");
			
		}
	}
	public void ValueChangeCheckSpot()
	{

	if( Draw_my.object_sel.Count > 0 && !load )
	{
			foreach( RageSpline item in Draw_my.object_sel )
			{
						// This mirrors the point handler: every selected item gets the spot
						// cookie, the left-edge pivot, the spot button texture and tip 1.
						item.gameObject.GetComponent<SFLight>().cookieTexture = SpotSprite;
						item.gameObject.GetComponent<RectTransform>().pivot = new Vector2(0,0.5f);

		Texture SPR = (Texture)Resources.Load("Sprites/editor/Button_spot", typeof(Texture));
		item.gameObject.GetComponent<MeshRenderer>().material.mainTexture = SPR;

					item.tip = 1;
			}
				// As with the point toggle, the spot toggle is forced back on, which re-runs this
				// handler once.
				if(SPOTLIGHT.isOn == false)
				{
					SPOTLIGHT.isOn = true;
					SPOTLIGHT.GetComponentsInChildren<UnityEngine.UI.Image>()[1].enabled = true;
					POINTLIGHT.GetComponentsInChildren<UnityEngine.UI.Image>()[1].enabled = false;

				}
				print("SPOT");
			
		}
	}
	public void ValueChangeCheck()
	{

		if( Draw_my.object_sel.Count > 0 && !load )
		{
			foreach( RageSpline item in Draw_my.object_sel )
			{
				// Width and height are stored as ints, which truncates fractional slider values,
				// so 12.7 becomes 12.
				item.gameObject.GetComponent<RectTransform>().sizeDelta = new Vector2(WIDTH.value,HEIGHT.value);
				item.width = (int)WIDTH.value;
				item.height = (int)HEIGHT.value;

				// The slider value is scaled by 0.1, so 7 gives an intensity of 0.7 on both the
				// light and the item.
				item.gameObject.GetComponent<SFLight>().intensity = INTENSITY.value*0.1f;
				item.intensity = INTENSITY.value*0.1f;
			}
		}
		// The labels are refreshed on every change, even with nothing selected.
		text_INTENSITY = INTENSITY.transform.GetComponentsInChildren<UnityEngine.UI.Text>(true);
		text_INTENSITY[0].text = (INTENSITY.value).ToString("#0");

		text_WIDTH = WIDTH.transform.GetComponentsInChildren<UnityEngine.UI.Text>(true);
		text_WIDTH[0].text = (WIDTH.value).ToString("#0");

		text_HEIGHT = HEIGHT.transform.GetComponentsInChildren<UnityEngine.UI.Text>(true);
		text_HEIGHT[0].text = (HEIGHT.value).ToString("#0");
	}
}
