using UnityEngine;
using UnityEngine.EventSystems;
using System.Linq;
using SVGImporter;

public class SliderLayer : MonoBehaviour
{
	public GameObject SelectLayer;

	public GameObject Objects;

	public GameObject Special;

	public GameObject Centr;

	public UnityEngine.UI.Slider ORDER;

	public UnityEngine.UI.Slider DEPTH;

	bool load;

	float size_z = 2;

	UnityEngine.UI.Text[] text_ORDER;

	UnityEngine.UI.Text[] text_DEPTH;

	UnityEngine.UI.Text[] text_b;


	public void OrderReset()
	{
		RageSpline[] root_t = Objects.GetComponentsInChildren<RageSpline>( true );
		foreach( RageSpline go_t in root_t )
		{
			Renderer rend = go_t.GetComponent<Renderer>();
			go_t.transform.SetSiblingIndex( rend.sortingOrder );
		}

		RageSpline[] root_t1 = Special.GetComponentsInChildren<RageSpline>( true );
		foreach( RageSpline go_t in root_t1 )
		{
			Renderer rend = go_t.GetComponent<Renderer>();
			go_t.transform.SetSiblingIndex( rend.sortingOrder );
		}
	}

	public void OrderUpdate()
	{
		RageSpline[] root_t = Objects.GetComponentsInChildren<RageSpline>( true );
		foreach( RageSpline go_t in root_t )
		{
			Renderer rend = go_t.GetComponent<Renderer>();
			rend.sortingOrder = go_t.transform.GetSiblingIndex();
		}

		RageSpline[] root_t1 = Special.GetComponentsInChildren<RageSpline>( true );
		foreach( RageSpline go_t in root_t1 )
		{
			Renderer rend = go_t.GetComponent<Renderer>();
			rend.sortingOrder = go_t.transform.GetSiblingIndex();
		}


		foreach( RageSpline item in Draw_my.object_sel )
		{
			Renderer rend = item.GetComponent<Renderer>();
			print("PPPP "+rend.sortingOrder );

			if( item.name == "t" )
			{
				TextMesh myText = item.GetComponentInChildren<TextMesh>();

				Renderer rend1 = myText.GetComponent<Renderer>();
				rend1.sortingOrder = rend.sortingOrder;
				rend1.sortingLayerName = rend.sortingLayerName;
			}

			item.transform.parent = Centr.transform;
		}
	}

	void OrderBack()
	{
		Draw_my.object_sel = Draw_my.object_sel.OrderByDescending( x => x.GetComponent<Renderer>().sortingOrder ).ToList();


		foreach( RageSpline item in Draw_my.object_sel )
		{
			Renderer rend = item.GetComponent<Renderer>();

			item.transform.parent = Objects.transform;
			item.transform.SetAsFirstSibling();
			print(item.name+" pppp  "+ rend.sortingOrder );
		}
		OrderUpdate();
	}

	void OrderTop()
	{
		Draw_my.object_sel = Draw_my.object_sel.OrderBy( x => x.GetComponent<Renderer>().sortingOrder ).ToList();

		foreach( RageSpline item in Draw_my.object_sel )
		{
			item.transform.parent = Objects.transform;
			item.transform.SetAsLastSibling();
		}
		OrderUpdate();
	}

	void Start()
	{
		Objects = GameObject.Find("Objects");
		Special = GameObject.Find("Special");
		SelectLayer.SetActive(false);
		ORDER.onValueChanged.AddListener(delegate {ValueChangeORDER();});
		text_ORDER = ORDER.transform.GetComponentsInChildren<UnityEngine.UI.Text>(true);
		text_ORDER[0].text = (ORDER.value).ToString("#0");
		DEPTH.onValueChanged.AddListener(delegate {ValueChangeDEPTH();});
		text_DEPTH = DEPTH.transform.GetComponentsInChildren<UnityEngine.UI.Text>(true);
		text_DEPTH[0].text = (DEPTH.value).ToString("#0");
	}

	void show_layer()
	{
		SelectLayer.SetActive(true);

		ORDER.maxValue = Objects.transform.childCount + Draw_my.object_sel.Count-1;

			LoadChangeLayer();
	}

	void hide_layer()
	{
		SelectLayer.SetActive(false);
	}

	public void LoadChangeLayer()
	{
		load = true;

		foreach( RageSpline item in Draw_my.object_sel )
		{
			MeshRenderer rend = item.GetComponent<MeshRenderer>();
			ORDER.value = rend.sortingOrder;
			DEPTH.value = item.layer;

			if( item.name == "t" )
			{
				TextMesh myText = item.GetComponentInChildren<TextMesh>();

				Renderer rend1 = myText.GetComponent<Renderer>();
				rend1.sortingOrder = rend.sortingOrder;
				rend1.sortingLayerName = rend.sortingLayerName;
			}
		}

		load = false;
	}

	public void ValueChangeDEPTH()
	{
		if( Draw_my.object_sel.Count > 0 && !load )
		{
			foreach( RageSpline item in Draw_my.object_sel )
			{
				int index = (int)DEPTH.value;
				item.transform.position = new Vector3( item.transform.position.x, item.transform.position.y, (index) / size_z );

				if( index == -1 )
				{
					item.transform.position = new Vector3( item.transform.position.x, item.transform.position.y, (-0.001f) );
				}
				if( index == 1 )
				{
					item.transform.position = new Vector3( item.transform.position.x, item.transform.position.y, (0.001f) );
				}


				Renderer rend = item.GetComponent<Renderer>();
				rend.sortingLayerName = "z " + index;
				item.layer = index;
				editorF.LightZ( index, rend );

				if( item.name == "t" )
				{
					TextMesh myText = item.GetComponentInChildren<TextMesh>();

					Renderer rend1 = myText.GetComponent<Renderer>();
					rend1.sortingOrder = rend.sortingOrder;
					rend1.sortingLayerName = rend.sortingLayerName;
				}

				if( item.GetComponent<SFPolygon>() )
				{
					if( DEPTH.value != 0 )
					{
						item.GetComponent<SFPolygon>().enabled = false;
					}
					else
					{
						item.GetComponent<SFPolygon>().enabled = true;
					}
				}
			}
		}

		text_DEPTH = DEPTH.transform.GetComponentsInChildren<UnityEngine.UI.Text>(true);
		text_DEPTH[0].text = (DEPTH.value).ToString("#0");
	}

	public void ValueChangeORDER()
	{
		if( Draw_my.object_sel.Count > 0 && !load )
		{
			Draw_my.object_sel = Draw_my.object_sel.OrderBy( x => x.GetComponent<Renderer>().sortingOrder ).ToList();

			foreach( RageSpline item in Draw_my.object_sel )
			{
				Renderer rend = item.GetComponent<MeshRenderer>();

				item.transform.parent = Objects.transform;
				item.transform.SetSiblingIndex( ( int )ORDER.value );
				rend.sortingOrder = ( int )ORDER.value;

			}
			OrderUpdate();
		}
		text_ORDER = ORDER.transform.GetComponentsInChildren<UnityEngine.UI.Text>(true);
		text_ORDER[0].text = (ORDER.value).ToString("#0");
	}

	void Update()
	{
	}

}
public class SliderLight : MonoBehaviour
{
	public GameObject SelectLayer;

	public UnityEngine.UI.Toggle POINTLIGHT;

	public UnityEngine.UI.Toggle SPOTLIGHT;

	public UnityEngine.UI.Slider WIDTH;

	public UnityEngine.UI.Slider HEIGHT;

	public UnityEngine.UI.Slider INTENSITY;
	
	bool load;

	public Texture2D PointSprite;
	public Texture2D SpotSprite;

	UnityEngine.UI.Text[] text_WIDTH;

	UnityEngine.UI.Text[] text_HEIGHT;

	UnityEngine.UI.Text[] text_INTENSITY;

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
			INTENSITY.value = item.intensity * 10;
				
				if ( item.name == "s")
				{
					if(item.tip == 0)
					{
						item.gameObject.GetComponent<SFLight>().cookieTexture = PointSprite;
						item.gameObject.GetComponent<RectTransform>().pivot = new Vector2(0.5f,0.5f);

						POINTLIGHT.GetComponentsInChildren<UnityEngine.UI.Image>()[1].enabled = true;
						SPOTLIGHT.GetComponentsInChildren<UnityEngine.UI.Image>()[1].enabled = false;

					}
					else
					{
						item.gameObject.GetComponent<SFLight>().cookieTexture = SpotSprite;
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
						item.gameObject.GetComponent<SFLight>().cookieTexture = PointSprite;
						item.gameObject.GetComponent<RectTransform>().pivot = new Vector2(0.5f,0.5f);

		Texture SPR = (Texture)Resources.Load("Sprites/editor/Button_light", typeof(Texture));
		item.gameObject.GetComponent<MeshRenderer>().material.mainTexture = SPR;

					item.tip = 0;
			}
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
						item.gameObject.GetComponent<SFLight>().cookieTexture = SpotSprite;
						item.gameObject.GetComponent<RectTransform>().pivot = new Vector2(0,0.5f);

		Texture SPR = (Texture)Resources.Load("Sprites/editor/Button_spot", typeof(Texture));
		item.gameObject.GetComponent<MeshRenderer>().material.mainTexture = SPR;

					item.tip = 1;
			}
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
				item.gameObject.GetComponent<RectTransform>().sizeDelta = new Vector2(WIDTH.value,HEIGHT.value);
				item.width = (int)WIDTH.value;
				item.height = (int)HEIGHT.value;

				item.gameObject.GetComponent<SFLight>().intensity = INTENSITY.value*0.1f;
				item.intensity = INTENSITY.value*0.1f;
			}
		}
		text_INTENSITY = INTENSITY.transform.GetComponentsInChildren<UnityEngine.UI.Text>(true);
		text_INTENSITY[0].text = (INTENSITY.value).ToString("#0");

		text_WIDTH = WIDTH.transform.GetComponentsInChildren<UnityEngine.UI.Text>(true);
		text_WIDTH[0].text = (WIDTH.value).ToString("#0");

		text_HEIGHT = HEIGHT.transform.GetComponentsInChildren<UnityEngine.UI.Text>(true);
		text_HEIGHT[0].text = (HEIGHT.value).ToString("#0");
	}
}

public class SliderPhysic : MonoBehaviour
{
	public GameObject SelectPhysic;

	public UnityEngine.UI.Slider MASS;

	public UnityEngine.UI.Slider FRICTION;

	public UnityEngine.UI.Slider BOUNCE;

	public UnityEngine.UI.Slider SMOOTH;

	public UnityEngine.UI.Slider ROTATE;

	public UnityEngine.UI.Slider COLLISION;

	public UnityEngine.UI.Toggle SHADOW;

	public UnityEngine.UI.Toggle LIGHT;

	public UnityEngine.UI.Toggle HIDE;

	public UnityEngine.UI.Toggle STAY;
	
	bool load;

	UnityEngine.UI.Text[] text_r;

	UnityEngine.UI.Text[] text_g;

	UnityEngine.UI.Text[] text_b;

	UnityEngine.UI.Text[] text_SMOOTH;

	UnityEngine.UI.Text[] text_ROTATE;

	UnityEngine.UI.Text[] text_COLLISION;

	void Start()
	{
		SelectPhysic.SetActive(false);

		MASS.onValueChanged.AddListener(delegate {ValueChangeCheck("MASS");});
		FRICTION.onValueChanged.AddListener(delegate {ValueChangeCheck("FRICTION");});
		BOUNCE.onValueChanged.AddListener(delegate {ValueChangeCheck("BOUNCE");});
		COLLISION.onValueChanged.AddListener(delegate {ValueChangeCheck("COLLISION");});
		SMOOTH.onValueChanged.AddListener(delegate {ValueChangeCheck("SMOOTH");});
		ROTATE.onValueChanged.AddListener(delegate {ValueChangeCheck("ROTATE");});

		SHADOW.onValueChanged.AddListener(delegate {ValueChangeCheck("SHADOW");});
		LIGHT.onValueChanged.AddListener(delegate {ValueChangeCheck("LIGHT");});
		HIDE.onValueChanged.AddListener(delegate {ValueChangeCheck("HIDE");});
		STAY.onValueChanged.AddListener(delegate {ValueChangeCheck("STAY");});

		text_r = MASS.transform.GetComponentsInChildren<UnityEngine.UI.Text>(true);
		text_r[0].text = (MASS.value).ToString("#0");
		text_g = FRICTION.transform.GetComponentsInChildren<UnityEngine.UI.Text>(true);
		text_g[0].text = (FRICTION.value).ToString("#0");
		text_b = BOUNCE.transform.GetComponentsInChildren<UnityEngine.UI.Text>(true);
		text_b[0].text = (BOUNCE.value).ToString("#0");

		text_SMOOTH = SMOOTH.transform.GetComponentsInChildren<UnityEngine.UI.Text>(true);
		text_SMOOTH[0].text = (SMOOTH.value).ToString("#0");
		text_ROTATE = ROTATE.transform.GetComponentsInChildren<UnityEngine.UI.Text>(true);
		text_ROTATE[0].text = (ROTATE.value).ToString("#0");
		text_COLLISION = COLLISION.transform.GetComponentsInChildren<UnityEngine.UI.Text>(true);
		text_COLLISION[0].text = (COLLISION.value).ToString("#0");

	}

	void show_physic0()
	{
		SelectPhysic.SetActive(true);
		LoadChangePhysic();
	}

	void hide_physic()
	{
		SelectPhysic.SetActive(false);
	}

	public void LoadChangePhysic()
	{
		load = true;

		foreach( RageSpline item in Draw_my.object_sel )
		{		
				MASS.value = item.mass;
				FRICTION.value = item.friction;
				BOUNCE.value = item.bounce;
				COLLISION.value = item.coll;
				
				SMOOTH.value = item.VertexDensity;
				ROTATE.value = item.rot;

				if(item.shadow == 0){SHADOW.isOn = true;}else{SHADOW.isOn = false;}
				if(item.light == 0){LIGHT.isOn = true;}else{LIGHT.isOn = false;}
				if(item.tr_hide == 0){HIDE.isOn = false;}else{HIDE.isOn = true;}
				if(item.tr_stay == 0){STAY.isOn = false;}else{STAY.isOn = true;}

		}

		if(MASS.value == 0){text_r[0].text = "Static";}

		load = false;
	}

	public void ValueChangeCheck( string tip )
	{

		if( Draw_my.object_sel.Count > 0 && !load )
		{
			foreach( RageSpline item in Draw_my.object_sel )
			{
				if( tip == "MASS" )
				{
					item.mass = (int)MASS.value;
				}
				if( tip == "FRICTION" )
				{
					item.friction = (int)FRICTION.value;
				}
				if( tip == "BOUNCE" )
				{
					item.bounce = (int)BOUNCE.value;
				}
				if( tip == "COLLISION" )
				{
					item.coll = (int)COLLISION.value;
				}
				SFPolygon sf_pol = item.GetComponent<SFPolygon>();
				if( !sf_pol )
				{
					sf_pol = item.gameObject.AddComponent<SFPolygon>();
					sf_pol._CopyVertsFromCollider();
				}
				if( tip == "SHADOW" )
				{
					if( SHADOW.isOn)
					{
						item.shadow = 0;
						item.GetComponent<SFPolygon>().enabled = true;
					}
					else
					{
						item.shadow = 1;
						item.GetComponent<SFPolygon>().enabled = false;
					}
				}
				if( tip == "LIGHT" )
				{
					if( LIGHT.isOn)
					{
						item.light = 0;
						item.GetComponent<Renderer>().material = new Material( Shader.Find( "Sprites/SFSoftShadow" ) );
					}
					else
					{

						item.GetComponent<Renderer>().material = new Material( Shader.Find( "Sprites/SFSoftShadowNoLight" ) );
						item.light = 1;
					}
				}
				if( tip == "HIDE" )
				{
					if( HIDE.isOn)
					{
						item.tr_hide = 1;
					}
					else
					{
						item.tr_hide = 0;
					}
				}
				if( tip == "STAY" )
				{
					if( STAY.isOn)
					{
						item.tr_stay = 1;
					}
					else
					{
						item.tr_stay = 0;
					}


				}

				if( tip == "SMOOTH" )
				{
					item.VertexDensity = (int)SMOOTH.value;
				}


				item.RefreshMeshInEditor( true, true, false );
				if( tip == "ROTATE" )
				{
					item.rot = (int)ROTATE.value;
				}

				SendMessage( "update_line_mes" );

				PolygonCollider2D t_collider = item.GetComponent<PolygonCollider2D>();

				PhysicsMaterial2D matphysic2 = t_collider.sharedMaterial;
				matphysic2.friction = ( item.friction * item.friction ) * 0.01f;
				matphysic2.bounciness = item.bounce * 0.02f;

				t_collider.enabled = false;
				t_collider.enabled = true;
			}
		}

		text_r = MASS.transform.GetComponentsInChildren<UnityEngine.UI.Text>(true);
		text_r[0].text = (MASS.value).ToString("#0");

		if(MASS.value == 0){text_r[0].text = "Static";}

		text_g = FRICTION.transform.GetComponentsInChildren<UnityEngine.UI.Text>(true);
		text_g[0].text = (FRICTION.value).ToString("#0");
		text_b = BOUNCE.transform.GetComponentsInChildren<UnityEngine.UI.Text>(true);
		text_b[0].text = (BOUNCE.value).ToString("#0");

		text_SMOOTH = SMOOTH.transform.GetComponentsInChildren<UnityEngine.UI.Text>(true);
		text_SMOOTH[0].text = (SMOOTH.value).ToString("#0");
		text_ROTATE = ROTATE.transform.GetComponentsInChildren<UnityEngine.UI.Text>(true);
		text_ROTATE[0].text = (ROTATE.value).ToString("#0");
		text_COLLISION = COLLISION.transform.GetComponentsInChildren<UnityEngine.UI.Text>(true);
		text_COLLISION[0].text = (COLLISION.value).ToString("#0");

		if(COLLISION.value ==0){text_COLLISION[0].text = "All";}
		else if(COLLISION.value ==1){text_COLLISION[0].text = "No";}
		else if(COLLISION.value ==2){text_COLLISION[0].text = "Player";}
		else if(COLLISION.value ==3){text_COLLISION[0].text = "Objects";}
	}

	void Update()
	{
	}
}
