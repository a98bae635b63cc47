/*
 * Links a physics panel of six sliders and four toggles to the RageSpline objects in
 * Draw_my.object_sel. Start hides the panel. It routes each control's change to ValueChangeCheck
 * with a tag naming that control, and writes each slider's value into the first Text under it.
 * LoadChangePhysic copies object values into the controls while the load flag blocks write-back.
 * ValueChangeCheck pushes a changed value to every selected object, rebuilds its mesh and collider
 * material, and rewrites the labels.
 */
using UnityEngine;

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
	
	/// <summary>
	/// True only inside LoadChangePhysic, where setting a control raises its change event; the flag
	/// stops ValueChangeCheck from writing that value back into the objects.
	/// </summary>
	bool load;

	/// <summary>
	/// Text components under each slider, inactive ones included; element 0 is used as the value
	/// label.
	/// </summary>
	UnityEngine.UI.Text[] text_MASS;

	UnityEngine.UI.Text[] text_FRICTION;

	UnityEngine.UI.Text[] text_BOUNCE;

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

		text_MASS = MASS.transform.GetComponentsInChildren<UnityEngine.UI.Text>(true);
		// The format "#0" rounds to a whole number, so 2.6 shows as 3.
		text_MASS[0].text = (MASS.value).ToString("#0");
		text_FRICTION = FRICTION.transform.GetComponentsInChildren<UnityEngine.UI.Text>(true);
		text_FRICTION[0].text = (FRICTION.value).ToString("#0");
		text_BOUNCE = BOUNCE.transform.GetComponentsInChildren<UnityEngine.UI.Text>(true);
		text_BOUNCE[0].text = (BOUNCE.value).ToString("#0");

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

		// With several objects selected, the controls end up with the last object's values.
		foreach( RageSpline item in Draw_my.object_sel )
		{		
				MASS.value = item.mass;
				FRICTION.value = item.friction;
				BOUNCE.value = item.bounce;
				COLLISION.value = item.coll;
				
				SMOOTH.value = item.VertexDensity;
				ROTATE.value = item.rot;

				// shadow and light store 0 for on, while tr_hide and tr_stay store 1 for on.
				if(item.shadow == 0){SHADOW.isOn = true;}else{SHADOW.isOn = false;}
				if(item.light == 0){LIGHT.isOn = true;}else{LIGHT.isOn = false;}
				if(item.tr_hide == 0){HIDE.isOn = false;}else{HIDE.isOn = true;}
				if(item.tr_stay == 0){STAY.isOn = false;}else{STAY.isOn = true;}

		}

		// A slider whose value does not change raises no event, so the Static label for mass 0 is
		// also set here.
		if(MASS.value == 0){text_MASS[0].text = "Static";}

		load = false;
	}

	public void ValueChangeCheck( string tip )
	{

		// With nothing selected, or while loading, objects stay unchanged but the labels below are
		// still refreshed.
		if( Draw_my.object_sel.Count > 0 && !load )
		{
			foreach( RageSpline item in Draw_my.object_sel )
			{
				if( tip == "MASS" )
				{
					// Slider values are truncated to int, so 3.7 stores 3.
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
				// This runs for every tag, so each edited object gets an SFPolygon whose outline
				// is copied from its collider.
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
						// Each switch builds a new Material from the named shader.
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


				// The mesh is rebuilt after every change, whatever the tag.
				item.RefreshMeshInEditor( true, true, false );
				if( tip == "ROTATE" )
				{
					item.rot = (int)ROTATE.value;
				}

				// Sent once per selected object, to the update_line_mes methods on this object's
				// components.
				SendMessage( "update_line_mes" );

				PolygonCollider2D t_collider = item.GetComponent<PolygonCollider2D>();

				// sharedMaterial is the material asset itself, so the change reaches every
				// collider that uses it; the collider and its material must exist.
				PhysicsMaterial2D physicsMaterial = t_collider.sharedMaterial;
				// Friction grows with the square of the value and bounciness linearly: friction 5
				// and bounce 10 give 0.25 and 0.2.
				physicsMaterial.friction = ( item.friction * item.friction ) * 0.01f;
				physicsMaterial.bounciness = item.bounce * 0.02f;

				// Turning the collider off and on makes the physics engine pick up the changed
				// material.
				t_collider.enabled = false;
				t_collider.enabled = true;
			}
		}

		text_MASS = MASS.transform.GetComponentsInChildren<UnityEngine.UI.Text>(true);
		text_MASS[0].text = (MASS.value).ToString("#0");

		if(MASS.value == 0){text_MASS[0].text = "Static";}

		text_FRICTION = FRICTION.transform.GetComponentsInChildren<UnityEngine.UI.Text>(true);
		text_FRICTION[0].text = (FRICTION.value).ToString("#0");
		text_BOUNCE = BOUNCE.transform.GetComponentsInChildren<UnityEngine.UI.Text>(true);
		text_BOUNCE[0].text = (BOUNCE.value).ToString("#0");

		text_SMOOTH = SMOOTH.transform.GetComponentsInChildren<UnityEngine.UI.Text>(true);
		text_SMOOTH[0].text = (SMOOTH.value).ToString("#0");
		text_ROTATE = ROTATE.transform.GetComponentsInChildren<UnityEngine.UI.Text>(true);
		text_ROTATE[0].text = (ROTATE.value).ToString("#0");
		text_COLLISION = COLLISION.transform.GetComponentsInChildren<UnityEngine.UI.Text>(true);
		text_COLLISION[0].text = (COLLISION.value).ToString("#0");

		// Collision values 0 to 3 are shown as names; any other value keeps its number.
		if(COLLISION.value ==0){text_COLLISION[0].text = "All";}
		else if(COLLISION.value ==1){text_COLLISION[0].text = "No";}
		else if(COLLISION.value ==2){text_COLLISION[0].text = "Player";}
		else if(COLLISION.value ==3){text_COLLISION[0].text = "Objects";}
	}

	void Update()
	{
	}
}
